/*
 * Shows a one-time tutorial over the creator selector: a popup and a radial Slider that fills and
 * resets again and again, 1.31 units above SelectorT. ShowTutorial places both and starts
 * Tutorial. Tutorial loops MakeCircle until UserProperty.ActiveCreatorUpgrade first changes, hides
 * the popup, then keeps pulsing until that flag is true. It then hides the circle and marks the
 * tutorial cleared, so later calls return early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBeastCreatorSelectorTutorial : MonoBehaviour
{
    public Button Popup;
    public Slider Circle;
    public Transform SelectorT;

    public void ShowTutorial()
    {
        if (UserProperty.LobbyFuncLevel[eLobbyStatus.CreatorUpgrade].Value == 0)
        {
            return;
        }

        if (UserProperty.IsClearedTutorialCreatorSelector == true)
        {
            return;
        }

        Vector3 selectorPos = SelectorT.position;

        selectorPos.y += 1.31f;

        Circle.transform.position = selectorPos;
        Circle.value = 0;
        Circle.gameObject.SetActive(true);

        Popup.transform.position = new Vector3(0, 14, 10);
        Popup.gameObject.SetActive(true);

        StartCoroutine(Tutorial());
    }

    IEnumerator Tutorial()
    {
        var before = UserProperty.ActiveCreatorUpgrade;

        var selectorPos = Vector3.zero;

        // Each pass reads SelectorT again, so the circle follows the selector if it moves.
        while (UserProperty.ActiveCreatorUpgrade == before)
        {
            selectorPos = SelectorT.position;

            selectorPos.y += 1.31f;

            Circle.transform.position = selectorPos;

            yield return MakeCircle();
        }

        Popup.gameObject.SetActive(false);

        while (UserProperty.ActiveCreatorUpgrade == false)
        {
            selectorPos = SelectorT.position;

            selectorPos.y += 1.31f;

            Circle.transform.position = selectorPos;

            yield return MakeCircle();
        }

        Circle.value = 0;
        Circle.gameObject.SetActive(false);

        UserProperty.IsClearedTutorialCreatorSelector = true;
    }

    IEnumerator MakeCircle()
    {
        float circleVal = Circle.value;

        while (circleVal < 1.0f)
        {
            // At 1.75 per unscaled second, a fill from 0 takes about 0.57 s, and it still advances
            // when Time.timeScale is 0.
            circleVal += Time.unscaledDeltaTime * 1.75f;

            Circle.value = circleVal;

            yield return null;
        }

        circleVal = 0.0f;

        yield return new WaitForSecondsRealtime(0.33f);

        Circle.value = circleVal;

        yield return new WaitForSecondsRealtime(0.05f);
    }
}
