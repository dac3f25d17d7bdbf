using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared UI icons: one per lobby creator item and one per shop good.
/// </summary>
public class UIElements : MonoBehaviour
{
    public Dictionary<eLobbyStatus, Sprite> CreateIconDic = new Dictionary<eLobbyStatus, Sprite>();
    public Dictionary<string, Sprite> ShopIconDic = new Dictionary<string, Sprite>();

    // Start, not Awake: the shop goods come from the tables, which the App reads in its Awake.
    void Start()
    {
        foreach (eLobbyStatus status in Enum.GetValues(typeof(eLobbyStatus)))
        {
            CreateIconDic[status] = Resources.Load<Sprite>("UI/CreateIcon_" + status);
        }

        foreach (string id in GameHost.GameDB.ShopDic.Keys)
        {
            ShopIconDic[id] = Resources.Load<Sprite>("UI/ShopIcon_" + id);
        }
    }
}
