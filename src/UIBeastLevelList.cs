using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The beast level-up list: one item for each beast of the table, found by beast id.
/// </summary>
public class UIBeastLevelList : MonoBehaviour
{
    public Dictionary<int, UILevelItem> ItemDic = new Dictionary<int, UILevelItem>();

    public void Initialize()
    {
        UILevelItem prefab = Resources.Load<UILevelItem>("UI/BeastLevelItem");
        foreach (int id in GameHost.GameDB.BeastDic.Keys)
        {
            UILevelItem item = Instantiate(prefab, this.transform);
            item.name = id.ToString();
            item.Icon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);

            UIBeastLevelUPEventTrigger hold = item.LevelUp.gameObject.AddComponent<UIBeastLevelUPEventTrigger>();
            hold.LevelUPButton = item.LevelUp;
            ItemDic.Add(id, item);
        }
    }
}
