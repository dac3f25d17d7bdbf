/*
 * Animation event hook that tells the slot to set its unlocked state when the unlock animation
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaneSlotUnlockAniEvent : MonoBehaviour {
    public UIBeastLaneSlot Slot;

    public void UnlockAniFinished() {
        Slot.SetUnlockSlot();
    }
}
