/// <summary>
/// One beast of the beast level list: a level bought with gold raises the beast's power.
/// </summary>
public class UILevelBeastItem : UILevelItem
{
    /// <summary>
    /// Set by Initialize; ReloadInfo and levelUp look everything up by it.
    /// </summary>
    private int beastID;

    public void Initialize(int id)
    {
        beastID = id;
        Icon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);
        ItemName.ChangeStringID(id);
        Next.ChangeStringID(GameHost.GameDB.BeastLevelNextStringID);
        // Each Initialize call adds another listener, so the item is meant to be initialized once.
        LevelUp.onClick.AddListener(levelUp);
        ReloadInfo();
    }

    public void ReloadInfo()
    {
        var data = GameHost.GameDB;

        // At max level the cost stays double.MaxValue, and that is what SetButtonStateGold
        // receives.
        double lvUpCost = double.MaxValue;

        var nowLevel = data.GetBeastLevel(beastID);
        Level.text = nowLevel.ToString();

        bool isMaxLevel = data.IsBeastMaxLevel(beastID);
        MaxLevelMask.SetActive(isMaxLevel);
        if (isMaxLevel == false)
        {
            lvUpCost = data.GetBeastLevelUpCost(beastID);
            // The format groups thousands and shows no decimals: 12345.6 shows as "12,346".
            Cost.text = string.Format("{0:#,##0}", lvUpCost);
            // The shown gain is the next level's raw power minus the one-argument
            // GetBeastRawPower; with 135 and 120, Next shows 15.
            Next.Value = data.GetBeastRawPower(beastID, nowLevel + 1) - data.GetBeastRawPower(beastID);
        }
        SetButtonStateGold(lvUpCost);
    }

    private void levelUp()
    {
        // Nothing changes unless TakeOut reports the gold taken.
        if (UserProperty.Gold.TakeOut(GameHost.GameDB.GetBeastLevelUpCost(beastID)))
        {
            // The new level is saved before the effects run; the gold change also makes the list
            // reload every item.
            UserProperty.BeastLevel[beastID] = GameHost.GameDB.GetBeastLevel(beastID) + 1;
            UserProperty.SaveData(true);
            RequestLevelUpHaptic();
            ReloadInfo();
            RunLevelUpFX();
        }
    }
}
