using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the battle lane: shows the beast assigned to it, and stays masked until its unlock
/// animation ends.
/// </summary>
public class UIBeastLaneSlot : MonoBehaviour
{
    public Image Icon;
    public GameObject LockMask;
    public UILaneSlotUnlockAniEvent UnlockAni;
    public UILaneBeastInfo BeastInfo;

    public int SlotID { get; private set; }

    public bool IsAssigned
    {
        get
        {
            return UserProperty.BeastSlots.ContainsKey(SlotID);
        }
    }

    public void Initialize(int slotID)
    {
        SlotID = slotID;
        UnlockAni.Slot = this;
        BeastInfo.Lane = this;

        Icon.gameObject.SetActive(IsAssigned);
        if (IsAssigned)
        {
            Icon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(UserProperty.BeastSlots[slotID].ID);
        }
    }

    public void SetUnlockSlot()
    {
        LockMask.SetActive(false);
    }
}
