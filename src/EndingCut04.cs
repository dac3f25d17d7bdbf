/*
 * Shows the creator charging. After the black cover fades, a gauge fills over about 10 s of real
 * time while the first text fades in with it. The second text then appears, and the cut waits for
 * a click on the creator button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut04 : EndingCut {
    public Image FrontBlack;
    public Button BeastCreator;
    public Image BeastCreatorText01;
    public Image BeastCreatorText11;
    public Slider BeastCreatorGauge;

    public override IEnumerator PrepareScene() {
        FrontBlack.gameObject.SetActive(true);
        BeastCreatorText01.gameObject.SetActive(false);
        BeastCreatorText11.gameObject.SetActive(false);
        FrontBlack.color = Color.black;
        BeastCreatorGauge.value = 0.0f;
        // The button stays disabled until the gauge is full, so earlier clicks do not set the
        // flag.
        BeastCreator.enabled = false;
        BeastCreatorText01.color = new Color(1, 1, 1, 0);

        yield return null;
    }

    public override IEnumerator PlayScene() {
        float alpha = FrontBlack.color.a;
        while (alpha > 0) {
            alpha -= Time.unscaledDeltaTime;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }

        FrontBlack.gameObject.SetActive(false);

        yield return new WaitForSecondsRealtime(0.2f);

        BeastCreatorText01.gameObject.SetActive(true);

        bool touched = false;

        // The lambda captures the local flag, which the wait loop below polls each frame.
        BeastCreator.onClick.AddListener(() => {
            touched = true;
        });

		App.Sound.Fx.Play(eSFXType.UI, "Ending_05_SwitchCharging");

		float gauge = 0;
        Color col = BeastCreatorText01.color;
        while (gauge < 1) {
            gauge += Time.unscaledDeltaTime * 0.1f;
            BeastCreatorGauge.value = gauge;
            col.a = gauge;
            BeastCreatorText01.color = col;
            yield return null;
        }
        App.Sound.Fx.Play(eSFXType.UI, "Ending_06_SwitchChargingFinish");

        BeastCreatorText01.gameObject.SetActive(false);
        BeastCreatorText11.gameObject.SetActive(true);
        BeastCreator.enabled = true;

        while (!touched) {
            yield return null;
        }

        App.Sound.Fx.Play(eSFXType.UI, "Ending_07_SwitchClick");

        // Removes the flag listener, and any other listener added at run time, once the click has
        // been seen.
        BeastCreator.onClick.RemoveAllListeners();
    }

    public override IEnumerator ClearScene() {
        yield return null;
    }
}
