/*
 * Builds one level item for every id in the beast table from a single Resources prefab, keys each
 * by its id and adds a hold trigger to its level-up button. Afterwards each gold change reloads
 * every item, so costs and button states follow the balance. The subscription handle is kept so
 * OnDestroy can end it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beast level-up list: one item for each beast of the table, found by beast id, reloaded
/// whenever the gold changes.
/// </summary>
public class UIBeastLevelList : MonoBehaviour
{
    public Dictionary<int, UILevelBeastItem> ItemDic = new Dictionary<int, UILevelBeastItem>();

    private IDisposable goldListener;

    public void Initialize()
    {
        UILevelBeastItem prefab = Resources.Load<UILevelBeastItem>("UI/BeastLevelItem");
        foreach (int id in GameHost.GameDB.BeastDic.Keys)
        {
            UILevelBeastItem item = Instantiate(prefab, this.transform);
            item.name = id.ToString();
            item.Initialize(id);

            UIBeastLevelUPEventTrigger hold = item.LevelUp.gameObject.AddComponent<UIBeastLevelUPEventTrigger>();
            hold.LevelUPButton = item.LevelUp;
            // Add throws on a duplicate key, so a second Initialize on the same list fails at its
            // first id.
            ItemDic.Add(id, item);
        }

        goldListener = UserProperty.Gold.OnChange.Subscribe(_ =>
        {
            foreach (UILevelBeastItem item in ItemDic.Values)
            {
                item.ReloadInfo();
            }
        });
    }

    void OnDestroy()
    {
        if (goldListener != null)
        {
            goldListener.Dispose();
        }
    }
}
