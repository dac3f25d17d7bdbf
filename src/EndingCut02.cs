/*
 * Raises the victory image until the creator reaches its target height. It then switches off the
 * creator screen with two short flash frames while the music pauses, and the clear step fades to
 * black. Prepare makes the white cover opaque and the black cover transparent, and the later steps
 * fade from those states.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut02 : EndingCut {
    public Image BackBlack;
    public Image FrontBlack;
    public Image FrontWhite;

    public Image BeastCreatorScreen;
	public Image BeastCreatorScreenOffFX01;
	public Image BeastCreatorScreenOffFX02;

    public Transform BeastVictoryT;
    public Transform BeastCreatorT;
    public Transform CreatorTweenTarget;

    public override IEnumerator PrepareScene() {
        BackBlack.gameObject.SetActive(true);
        FrontBlack.gameObject.SetActive(false);
        FrontWhite.gameObject.SetActive(true);

        BeastCreatorScreen.gameObject.SetActive(true);
        BeastCreatorScreenOffFX01.gameObject.SetActive(false);
        BeastCreatorScreenOffFX02.gameObject.SetActive(false);

        FrontWhite.color = Color.white;
        FrontBlack.color = new Color(0, 0, 0, 0);
        yield return null;
    }

    public override IEnumerator PlayScene() {
        App.Sound.Fx.Play(eSFXType.UI, "Ending_BGM_02");

        float alpha = FrontWhite.color.a;
        // Fades the white cover at one alpha unit per second, which takes about one second, then
        // clamps alpha to 0 and hides the cover.
        while (alpha > 0) {
            alpha -= Time.unscaledDeltaTime;
            Color c = FrontWhite.color;
            c.a = alpha;
            FrontWhite.color = c;
            yield return null;
        }
        alpha = 0;
        Color col = FrontWhite.color;
        col.a = alpha;
        FrontWhite.color = col;
        FrontWhite.gameObject.SetActive(false);

        yield return new WaitForSecondsRealtime(1.0f);

        float creatorPos = BeastCreatorT.position.y;

        // Moves BeastVictoryT up 5 units per real second and stops when BeastCreatorT's y reaches
        // the target's y; Vector2.up times a height also sets x and z to 0.
        while (creatorPos < CreatorTweenTarget.position.y) {
            float imgPos = BeastVictoryT.position.y;

            imgPos += Time.unscaledDeltaTime * 5;
            BeastVictoryT.position = Vector2.up * imgPos;

            creatorPos = BeastCreatorT.position.y;
            yield return null;
        }

        // Snaps the creator onto the target height, replacing whatever position the last frame
        // left.
        BeastCreatorT.position = Vector2.up * CreatorTweenTarget.position.y;

		// Music is paused with a 2 second duration, and the switch-off sound plays 0.75 s later.
		App.Sound.Bgm.Pause(duration: 2.0f);

		yield return new WaitForSecondsRealtime(0.75f);
        App.Sound.Fx.Play(eSFXType.UI, "Ending_02_SwitchOff");

		// The screen goes off, FX01 shows for 0.1 s, there is a 0.05 s gap, FX02 shows for 0.1 s,
		// and then the scene holds for 1.1 s.
		BeastCreatorScreen.gameObject.SetActive(false);
		BeastCreatorScreenOffFX01.gameObject.SetActive(true);

		yield return new WaitForSecondsRealtime(0.1f);
		BeastCreatorScreenOffFX01.gameObject.SetActive(false);

		yield return new WaitForSecondsRealtime(0.05f);
		BeastCreatorScreenOffFX02.gameObject.SetActive(true);

		yield return new WaitForSecondsRealtime(0.1f);
		BeastCreatorScreenOffFX02.gameObject.SetActive(false);

		yield return new WaitForSecondsRealtime(1.1f);
    }

    public override IEnumerator ClearScene() {
        float alpha = FrontBlack.color.a;
        FrontBlack.gameObject.SetActive(true);
        // Fades the black cover in from the transparent state Prepare set, taking about one
        // second, then holds for one more second.
        while (alpha < 1) {
            alpha += Time.unscaledDeltaTime;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(1.0f);
    }
}
