/*
 * On enable, plays the shown idle state when UserProperty.BeastEscQueue has any entries, otherwise
 * the hidden one.
 */
using UnityEngine;

public class UILaneESCAnimation : MonoBehaviour {
    public Animator ESCAnim;

    void OnEnable() {
        if (UserProperty.BeastEscQueue.Count > 0) {
            ESCAnim.Play("ShowIdle");
        } else {
            ESCAnim.Play("HideIdle");
        }
    }
}
