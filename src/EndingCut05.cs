/*
 * Shows the robot punch: the junk shakes in small steps, the robot arm shoots up to the target
 * height, and two impact images appear 0.05 s apart and hold for 2 s. The clear step then fades to
 * black over about 2 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EndingCut05 : EndingCut {
    public Image FrontBlack;
    public Image Impact01;
    public Image Impact02;
    public Transform JunkT;
    public Transform TargetT;
    public Transform RobotArmT;

    public override IEnumerator PrepareScene() {
        FrontBlack.gameObject.SetActive(false);
        Impact01.gameObject.SetActive(false);
        Impact02.gameObject.SetActive(false);

        FrontBlack.color = new Color(0, 0, 0, 0);

        yield return null;
    }

    public override IEnumerator PlayScene() {
        App.Sound.Fx.Play(eSFXType.UI, "Ending_08_RobotPunch");

        bool junkUp = false;

        float bottomPos = JunkT.position.y;
        // The shake span is only 0.007 units, while each move runs at 20 units per second, so at
        // 60 frames per second one frame covers the span and overshoots it.
        float upPos = bottomPos + 0.007f;

        // 4 * (16 / 4) is 16 toggles, 0.03 s apart; the even count ends on a downward move.
        for (int i = 0; i < 4 * (16 / 4); i++) {
            yield return new WaitForSecondsRealtime(0.03f);

            junkUp = !junkUp;
            if (junkUp) {
                float junkPos = JunkT.position.y;
                while (junkPos < upPos) {
                    junkPos += Time.unscaledDeltaTime * 20;
                    var pos = JunkT.position;
                    pos.y = junkPos;
                    JunkT.position = pos;
                    yield return null;
                }
            }
            else {
                float junkPos = JunkT.position.y;
                while (junkPos > bottomPos) {
                    junkPos -= Time.unscaledDeltaTime * 20;
                    var pos = JunkT.position;
                    pos.y = junkPos;
                    JunkT.position = pos;
                    yield return null;
                }
            }
        }
        // Puts the junk back at its starting height, undoing the last overshoot.
        var lastPos = JunkT.position;
        lastPos.y = bottomPos;
        JunkT.position = lastPos;

        float targetPos = TargetT.position.y;
        float armPos = RobotArmT.position.y;

        // Rises at 250 units per real second, with no snap afterwards; Vector2.up times the height
        // sets x and z to 0.
        while (armPos < targetPos) {
            armPos += Time.unscaledDeltaTime * 250;

            RobotArmT.position = Vector2.up * armPos;
            yield return null;
        }

        Impact01.gameObject.SetActive(true);

        yield return new WaitForSecondsRealtime(0.05f);

        Impact02.gameObject.SetActive(true);

        yield return new WaitForSecondsRealtime(2.0f);
    }

    public override IEnumerator ClearScene() {
        FrontBlack.gameObject.SetActive(true);
        float alpha = FrontBlack.color.a;
        while (alpha < 1) {
            alpha += Time.unscaledDeltaTime * 0.5f;
            Color c = FrontBlack.color;
            c.a = alpha;
            FrontBlack.color = c;
            yield return null;
        }
    }
}
