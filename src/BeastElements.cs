using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beasts' art, loaded by beast id on first use.
/// </summary>
public class BeastElements : MonoBehaviour
{
    private Dictionary<int, Sprite> lobbyIcons = new Dictionary<int, Sprite>();

    public Sprite GetLobbyBeastIconSprite(int beastID)
    {
        Sprite icon;
        if (!lobbyIcons.TryGetValue(beastID, out icon))
        {
            icon = Resources.Load<Sprite>("BeastIcon/" + beastID);
            lobbyIcons.Add(beastID, icon);
        }
        return icon;
    }
}
