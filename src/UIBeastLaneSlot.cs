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
    public RectTransform SlotRect;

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

        refreshIcon();
    }

    public void SetUnlockSlot()
    {
        LockMask.SetActive(false);
    }

    /// <summary>
    /// The beast leaves the lobby floor for this slot's lane; the one it takes over from comes back
    /// to the floor.
    /// </summary>
    public void AssignBeast(BeastSpirit spirit)
    {
        if (IsAssigned)
        {
            BeastSpirit former = GameHost.LobbyRuler.FindSpirit(UserProperty.BeastSlots[SlotID]);
            former.gameObject.SetActive(true);
            former.DropOnLobby();
        }

        UserProperty.BeastSlots[SlotID] = spirit.SelfData;
        spirit.gameObject.SetActive(false);
        refreshIcon();
        UserProperty.SaveData(true);
        GameHost.SetupStage();
    }

    private void refreshIcon()
    {
        Icon.gameObject.SetActive(IsAssigned);
        if (IsAssigned)
        {
            Icon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(UserProperty.BeastSlots[SlotID].ID);
        }
    }
}
