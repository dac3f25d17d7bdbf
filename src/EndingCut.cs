/*
 * Base for ending cuts, which Ending runs in order as prepare, play and clear; by default each
 * step waits one frame.
 */
using System.Collections;
using UnityEngine;

public class EndingCut : MonoBehaviour {
    public App App {get { return App.Instance;}}

    public virtual IEnumerator PrepareScene() {
        yield return null;
    }
    public virtual IEnumerator PlayScene() {
        yield return null;
    }
    public virtual IEnumerator ClearScene() {
        yield return null;
    }
}
