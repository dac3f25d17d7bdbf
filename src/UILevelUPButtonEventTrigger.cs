using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sits on a level-up button: a press that lasts the hold time starts OnHoldButton, which runs
/// while IsButtonHold stays true; releasing or leaving the button ends the hold.
/// </summary>
public class UILevelUPButtonEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    // A shorter press is a tap, which the button's own click answers alone.
    private const float HOLD_TIME = 0.5f;

    public Button LevelUPButton;

    public bool IsButtonHold { get; set; }

    public void OnPointerDown(PointerEventData data)
    {
        IsButtonHold = true;
        StopAllCoroutines();
        StartCoroutine(holdAfterHoldTime());
    }

    // The hold stops at once: a click still due after release would add to the button's own.
    public void OnPointerUp(PointerEventData data)
    {
        IsButtonHold = false;
        StopAllCoroutines();
    }

    public void OnPointerExit(PointerEventData data)
    {
        IsButtonHold = false;
        StopAllCoroutines();
    }

    public virtual IEnumerator OnHoldButton()
    {
        yield return null;
    }

    private IEnumerator holdAfterHoldTime()
    {
        yield return new WaitForSecondsRealtime(HOLD_TIME);
        yield return OnHoldButton();
    }
}
