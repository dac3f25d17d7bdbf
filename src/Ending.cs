/*
 * Plays the ending as a chain of cuts. Initialize hides every cut and fits the canvas to the
 * screen. Each PlayNextScene call then activates the next cut and runs its prepare, play and clear
 * steps. The end of those steps calls PlayNextScene again, until the ending is finished.
 */
using System.Collections;
using UnityEngine;

public class Ending : MonoBehaviour {
    public SetUIBoundsForNotch UIBound;
    public UnityEngine.UI.CanvasScaler CanvasScaler;

    public Camera Cam;
    public EndingCut[] Cuts;

    private int LastIndex;
    private EndingCut CurrentCut;
    /// <summary>
    /// Starts at -1 so the first PlayNextScene call shows cut 0.
    /// </summary>
    private int CurrentIndex = -1;

    public void Initialize() {
        LastIndex = Cuts.Length;

        float wvalue = PhoneInfo.ScreenMatchValue;
        CanvasScaler.matchWidthOrHeight = wvalue;
        UIBound.SetUISafeArea();

        for (int i = 0; i < Cuts.Length; i++)
            Cuts[i].gameObject.SetActive(false);
    }

    public void PlayNextScene() {
        CurrentIndex++;
        // Initialize must run first, because while LastIndex is still 0 the first call finishes
        // the ending at once; with six cuts, the call after cut 5 clears finishes it.
        if (CurrentIndex == LastIndex) {
            FinishEnding();
            return;
        }

        if (CurrentCut != null)
            CurrentCut.gameObject.SetActive(false);

        CurrentCut = Cuts[CurrentIndex];
        StartCoroutine(StartCut());
    }

    public void FinishEnding() {
        App.Instance.FinishEnding();
    }

    IEnumerator StartCut() {
        CurrentCut.gameObject.SetActive(true);
        yield return CurrentCut.PrepareScene();
        yield return CurrentCut.PlayScene();
        yield return CurrentCut.ClearScene();
        PlayNextScene();
    }
}
