/*
 * Detects a press-and-hold on an assigned beast lane slot and calls the overridable OnHold once
 * the hold completes. Pointer down marks the pointer as over the slot and restarts the CheckHold
 * coroutine, which runs while IsOverSlot stays true. Pointer up, exit or a drag start clear that
 * flag, which ends the loop. After 0.08 seconds of unscaled time the HoldGauge slider appears and
 * fills over a further 0.1 seconds. When the gauge is full, or when a touch is pressed hard enough
 * on a pressure-capable device, the gauge is hidden and StartDetectHold sets IsButtonHold and
 * calls OnHold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class UIBeastLaneSlotHoldCheck : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IBeginDragHandler {
    public Slider HoldGauge;
    public UIBeastLaneSlot Lane;

    private const float holdCheckStartTime = 0.08f;
    private const float holdTime = 0.1f;

    /// <summary>
    /// Gates only enter and down; up, exit and drag still clear the flags while disabled.
    /// </summary>
    public bool IsEnable { get; set; }
    public bool IsOverSlot { get; set; }
    public bool IsButtonHold { get; set; }

    /// <summary>
    /// The running CheckHold, kept so that a new press or a drag start can stop it.
    /// </summary>
    private Coroutine checkHold;

    void Start () {
        HoldGauge.gameObject.SetActive(false);
        IsEnable = true;
    }

    public void OnPointerEnter() {
        if (!IsEnable)
            return;

        if (!Lane.IsAssigned)
            return;

        IsOverSlot = true;
    }

    public void OnPointerDown() {
        if (!IsEnable)
            return;

        if (!Lane.IsAssigned)
            return;

        if (!IsOverSlot)
            IsOverSlot = true;

        StartCheckHold();
    }

    public void OnPointerUp() {
        // The coroutine isn't stopped here; clearing IsOverSlot is what ends a running CheckHold
        // loop on its next frame.
        IsButtonHold = false;
        IsOverSlot = false;
    }

    public void OnPointerExit() {
        OnPointerUp();
    }

    public void OnPointerBeginDrag() {
        if (!IsOverSlot)
            return;

        if (checkHold != null)
            StopCoroutine(checkHold);

        OnPointerUp();
    }

    public void StartDetectHold() {
        // Re-checks IsOverSlot so that a hold is reported only while the pointer is still on the
        // slot.
        if (!IsOverSlot)
            return;

        IsButtonHold = true;

        OnHold();
    }

    public virtual void OnHold() {
    }

    public virtual void StartCheckHold() {
        // Stopping any earlier check keeps a single loop driving the gauge for each press.
        if (checkHold != null)
            StopCoroutine(checkHold);
        checkHold = StartCoroutine(CheckHold());
    }

    public virtual void OnHoldAction() {
        StartCoroutine(OnHoldButton());
    }

    public virtual IEnumerator CheckHold() {
        var holdTimer = 0.0f;
        HoldGauge.value = 0.0f;
        while (IsOverSlot) {
            // Waiting first means the check starts on the frame after the press, so a release in
            // the meantime ends the loop with no hold.
            yield return null;

            // touch 디바이스라면 압력도 같이 체크
            if (Input.touchPressureSupported) {
                if (Input.GetTouch(0).pressure > 1) {
                    var maxPressure = Input.GetTouch(0).maximumPossiblePressure;
                    // A press of at least three quarters of the device's maximum pressure counts
                    // as a hold at once, without waiting for the timer.
                    if (Input.GetTouch(0).pressure >= maxPressure * 0.75f) {
                        HoldGauge.gameObject.SetActive(false);
                        HoldGauge.value = 0.0f;

                        StartDetectHold();
                        yield break;
                    }
                }
            }

            // Unscaled time keeps the hold timing unchanged when Time.timeScale is altered or set
            // to zero.
            holdTimer += Time.unscaledDeltaTime;
            if (holdTimer > holdCheckStartTime) {
                if (!HoldGauge.gameObject.activeSelf)
                    HoldGauge.gameObject.SetActive(true);

                // Example: at holdTimer 0.13 the gauge is (0.13 - 0.08) / 0.1 = 0.5; it is clamped
                // at 1, and the hold completes at 0.18 seconds.
                var timeGauge = (holdTimer - holdCheckStartTime) / holdTime;
                var holdGauge = (timeGauge > 1.0f) ? 1.0f : timeGauge;
                HoldGauge.value = holdGauge;
                if (holdTimer >= holdCheckStartTime + holdTime) {
                    HoldGauge.gameObject.SetActive(false);
                    HoldGauge.value = 0.0f;

                    StartDetectHold();
                    yield break;
                }
            }
            
        }
        // Reached when IsOverSlot goes false before the hold completes.
        HoldGauge.gameObject.SetActive(false);
    }

    public virtual IEnumerator OnHoldButton() {
        yield return null;
    }    

    // The slot's pointer events, handed on as its event trigger did.
    void IPointerEnterHandler.OnPointerEnter(PointerEventData data) { OnPointerEnter(); }
    void IPointerDownHandler.OnPointerDown(PointerEventData data) { OnPointerDown(); }
    void IPointerUpHandler.OnPointerUp(PointerEventData data) { OnPointerUp(); }
    void IPointerExitHandler.OnPointerExit(PointerEventData data) { OnPointerExit(); }
    void IBeginDragHandler.OnBeginDrag(PointerEventData data) { OnPointerBeginDrag(); }
}
