/*
 * Final cut: starts the ending music, fades in from black, waits for a press, records all stages
 * as cleared and saves, then fades back to black.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut06 : EndingCut {
    public Image FrontBlack;

    public override IEnumerator PrepareScene() {
        App.Sound.Bgm.Change("Ending_BGM_05", 0, true);

        FrontBlack.gameObject.SetActive(true);
        FrontBlack.color = Color.black;

        yield return null;
    }

    public override IEnumerator PlayScene() {
        float alpha = FrontBlack.color.a;
        while (alpha > 0) {
            alpha -= Time.unscaledDeltaTime * 0.5f;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }

        // Polls each frame for a press of mouse button 0; saving happens right after the press,
        // before the fade back to black.
        while (!Input.GetMouseButtonDown(0)) {
            yield return null;
        }

        UserProperty.ClearAllStage = 1;
        UserProperty.SaveData(true);

        // Alpha carries on from the faded value, which is at or just below 0.
        while (alpha < 1) {
            alpha += Time.unscaledDeltaTime * 0.5f;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(1.0f);
    }

    public override IEnumerator ClearScene() {
        yield return null;
    }
}
