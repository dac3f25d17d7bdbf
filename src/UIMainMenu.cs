using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's bottom menu: each tab's button shows its page and hides the others. The creator
/// tab's page lists one upgrade item for each eLobbyStatus, reloaded whenever the candy changes;
/// the beast tab's page is the beast level-up list.
/// </summary>
public class UIMainMenu : MonoBehaviour
{
    public class Tab : MonoBehaviour
    {
        public Button Button;
        public GameObject Page;
    }

    public Tab Creator;
    public Tab Beast;
    public Tab[] TabElements;

    private List<UILevelCreateItem> createItems = new List<UILevelCreateItem>();
    private IDisposable candyListener;

    public void Initialize()
    {
        Beast.Page = GameHost.LobbyRuler.LevelBeast.gameObject;
        TabElements = new Tab[] { Creator, Beast };
        foreach (Tab tab in TabElements)
        {
            Tab shown = tab;
            tab.Button.onClick.AddListener(() => showTab(shown));
        }
        showTab(Creator);

        foreach (eLobbyStatus type in Enum.GetValues(typeof(eLobbyStatus)))
        {
            UILevelCreateItem prefab = type == eLobbyStatus.OverClock
                ? Resources.Load<UILevelCreateItemOverClock>("UI/LevelCreateItemOverClock")
                : Resources.Load<UILevelCreateItem>("UI/LevelCreateItem");
            UILevelCreateItem item = Instantiate(prefab, Creator.Page.transform);
            item.name = type.ToString();
            item.IsCandy = true;
            item.SetItemType(type);
            item.InitializeStrings();
            item.InitializeButton();
            item.ReloadInfo();

            // One overclock a press: its button gets no hold repeat.
            if (type != eLobbyStatus.OverClock)
            {
                UIBeastLevelUPEventTrigger hold = item.LevelUp.gameObject.AddComponent<UIBeastLevelUPEventTrigger>();
                hold.LevelUPButton = item.LevelUp;
                hold.IsAccelType = true;
            }
            createItems.Add(item);
        }

        candyListener = UserProperty.Candy.OnChange.Subscribe(_ =>
        {
            foreach (UILevelCreateItem item in createItems)
            {
                item.ReloadInfo();
            }
        });
    }

    private void showTab(Tab shown)
    {
        foreach (Tab tab in TabElements)
        {
            tab.Page.SetActive(tab == shown);
        }
    }

    void OnDestroy()
    {
        if (candyListener != null)
        {
            candyListener.Dispose();
        }
    }
}
