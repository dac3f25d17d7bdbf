/*
 * Opens the lobby beast info window at the lane's position for the beast in this lane's slot when
 * a hold completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaneBeastInfo : UIBeastLaneSlotHoldCheck {
    public override void OnHold() {
        var slotId = Lane.SlotID;
        var beastId = UserProperty.BeastSlots[slotId].ID;

        GameHost.Bind.Lobby.BeastInfo.ShowWindow(beastId, (Vector2)Lane.transform.position);
    }
}
