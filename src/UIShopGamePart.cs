using System.Collections.Generic;

/// <summary>
/// The game part of the shop: goods paid with candy.
/// </summary>
public class UIShopGamePart : UIShopPart
{
    public List<UIShopGamePartItem> Items = new List<UIShopGamePartItem>();

    public void BuyMeat(UIShopGamePartMeatItem item)
    {
        if (UserProperty.Candy.TakeOut(item.Price) == false)
        {
            ReloadInfoCandy();
            return;
        }

        ShopDB data = GameHost.GameDB.ShopDic[item.ID];
        UserProperty.Meat.Value += data.MeatCount + data.BonusCount;
        UserProperty.SaveData(true);

        ShowGamePartSuccess();
    }

    public void ReloadInfoCandy()
    {
        foreach (UIShopGamePartItem item in Items)
        {
            item.BuyButton.enabled = UserProperty.Candy.Value >= item.Price;
        }
    }

    public void ReloadInfoGold()
    {
        // No game-part good is priced in gold.
    }
}
