/*
 * Shows the boss death: a white cover fades out, the boss sprite steps through three frames, and
 * the cover then flickers back in while the last frame blinks. The clear step fades the cover
 * fully white. All timing uses unscaled time, so it runs even when Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut01 : EndingCut {
    public Image EndingWhite;
    public Image White;
    public Image DeathLord01;
    public Image DeathLord02;
    public Image DeathLord03;

    public override IEnumerator PrepareScene() {
        // The cover starts fully opaque, and PlayScene reads this alpha as its starting point.
        White.color = Color.white;

        yield return null;
        White.gameObject.SetActive(true);
        DeathLord01.gameObject.SetActive(true);
        DeathLord02.gameObject.SetActive(false);
        DeathLord03.gameObject.SetActive(false);

        yield return null;
    }

    public override IEnumerator PlayScene() {
        App.Sound.Fx.Play(eSFXType.UI, "Ending_01_BossDead");
        EndingWhite.gameObject.SetActive(false);
        float alpha = White.color.a;
        while (alpha > 0) {
            alpha -= Time.unscaledDeltaTime * 2.5f;
            Color c = White.color;
            c.a = alpha;
            White.color = c;
            yield return null;
        }
        // The last subtraction can take alpha below 0, so it is set to exactly 0 before the cover
        // is hidden.
        alpha = 0;
        Color col = White.color;
        col.a = alpha;
        White.color = col;
        White.gameObject.SetActive(false);

        bool show02 = false;
        // Eleven toggles 0.1 s apart; the odd count leaves DeathLord02 shown and DeathLord01
        // hidden for the next loop.
        for (int i = 0; i < 11; i++) {
            yield return new WaitForSecondsRealtime(0.1f);
            show02 = !show02;
            if (show02) {
                DeathLord01.gameObject.SetActive(false);
                DeathLord02.gameObject.SetActive(true);
            }
            else {
                DeathLord01.gameObject.SetActive(true);
                DeathLord02.gameObject.SetActive(false);
            }
        }

        bool show03 = false;
        // Also eleven toggles, ending with DeathLord03 shown and show03 true, which is where the
        // final loop starts.
        for (int i = 0; i < 11; i++) {
            yield return new WaitForSecondsRealtime(0.1f);
            show03 = !show03;
            if (show03) {
                DeathLord02.gameObject.SetActive(false);
                DeathLord03.gameObject.SetActive(true);
            }
            else {
                DeathLord02.gameObject.SetActive(true);
                DeathLord03.gameObject.SetActive(false);
            }
        }

        alpha = White.color.a;
        White.gameObject.SetActive(true);
        // Each step adds 1.5 times one frame's delta, not the 0.1 s waited. At 60 frames per
        // second that is about 0.025, so alpha reaches roughly 0.48 after 19 steps, and the odd
        // toggle count leaves DeathLord03 hidden.
        for (int i = 0; i < 19; i++) {
            yield return new WaitForSecondsRealtime(0.1f);
            alpha += Time.unscaledDeltaTime * 1.5f;
            Color c = White.color;
            c.a = alpha;
            White.color = c;

            show03 = !show03;
            if (show03) {
                DeathLord03.gameObject.SetActive(true);
            }
            else {
                DeathLord03.gameObject.SetActive(false);
            }
        }
        yield return new WaitForSecondsRealtime(0.1f);
    }

    public override IEnumerator ClearScene() {
        float alpha = White.color.a;
        White.gameObject.SetActive(true);
        // Continues from the partial alpha PlayScene left, rising at 0.6 per second, which takes
        // about 0.9 s from 0.48 to 1.
        while (alpha < 1) {
            alpha += Time.unscaledDeltaTime * 0.6f;
            Color c = White.color;
            c.a = alpha;
            White.color = c;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(1.0f);
    }
}
