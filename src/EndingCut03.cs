/*
 * Shows the creator rebooting: under a dimmed black cover a progress slider fills, then an
 * on-effect flashes in as the cover clears. The creator then slides down while its scale eases
 * toward the target's scale. Prepare also waits 1.2 s on full black before anything plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut03 : EndingCut {
    public Image FrontBlack;
    public Slider BeastCreatorRebootScreen;
    public Image BeastCreatorScreenOnFX;

    public Transform BeastCreatorT;
    public Transform CreatorTweenTarget;

    public override IEnumerator PrepareScene() {
        FrontBlack.gameObject.SetActive(true);
        BeastCreatorRebootScreen.gameObject.SetActive(true);
        BeastCreatorScreenOnFX.gameObject.SetActive(false);

        FrontBlack.color = Color.black;
        BeastCreatorRebootScreen.value = 0.0f;
        BeastCreatorScreenOnFX.color = new Color(1, 1, 1, 0);

        yield return new WaitForSecondsRealtime(1.2f);
    }

    public override IEnumerator PlayScene() {
        float alpha = FrontBlack.color.a;
        // Lifts the cover only to 0.6 alpha, at 0.2 per second, which takes about 2 s; alpha keeps
        // this value for the later loop.
        while (alpha > 0.6) {
            alpha -= Time.unscaledDeltaTime * 0.2f;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }
		yield return new WaitForSecondsRealtime(1.0f);
        App.Sound.Fx.Play(eSFXType.UI, "Ending_03_SwitchBeep");

		float gauge = 0;
        // Fills the slider over about one second of real time.
        while (gauge < 1) {
            gauge += Time.unscaledDeltaTime;
            BeastCreatorRebootScreen.value = gauge;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(0.15f);

        BeastCreatorRebootScreen.gameObject.SetActive(false);

        yield return new WaitForSecondsRealtime(0.8f);
        App.Sound.Fx.Play(eSFXType.UI, "Ending_04_SwitchMove");
        BeastCreatorScreenOnFX.gameObject.SetActive(true);
        float al = BeastCreatorScreenOnFX.color.a;
        // The effect rises at 5 per second, taking about 0.2 s, while the cover drops from about
        // 0.6 at 10 per second and is clamped at 0, so the cover clears first.
        while (al < 1) {
            // fade in On FX
            al += Time.unscaledDeltaTime * 5;
            Color c = BeastCreatorScreenOnFX.color;
            c.a = al;
            BeastCreatorScreenOnFX.color = c;

            // fade out black cover
            alpha -= Time.unscaledDeltaTime * 10;
            alpha = Mathf.Max(0, alpha);
            Color c2 = FrontBlack.color;
            c2.a = alpha;
            FrontBlack.color = c2;
            yield return null;
        }

        FrontBlack.gameObject.SetActive(false);

        yield return new WaitForSecondsRealtime(0.2f);

        float creatorPos = BeastCreatorT.position.y;
        float creatorSize = BeastCreatorT.localScale.x;
        // Moves down 30 units per real second. The Lerp factor of seven times the frame delta
        // closes about 12 percent of the scale gap per frame at 60 frames per second.
        while (creatorPos > CreatorTweenTarget.position.y) {
            float imgPos = BeastCreatorT.position.y;

            imgPos -= Time.unscaledDeltaTime * 30;
            BeastCreatorT.position = Vector2.up * imgPos;

            creatorPos = BeastCreatorT.position.y;
            creatorSize = Mathf.Lerp(creatorSize, CreatorTweenTarget.localScale.x, Time.unscaledDeltaTime * 7.0f);
            BeastCreatorT.localScale = Vector3.one * creatorSize;

            yield return null;
        }
        // Snaps position and uniform scale to the target, since the loop can overshoot and the
        // eased scale never lands exactly.
        BeastCreatorT.position = Vector2.up * CreatorTweenTarget.position.y;
        BeastCreatorT.localScale = Vector3.one * CreatorTweenTarget.localScale.x;
    }

    public override IEnumerator ClearScene() {
        yield return null;
    }
}
