using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : System.IDisposable
{
    public void Dispose() { Assert.Null(Engine.LastException); }
    const string Grow1 = "com.wbw.onetime.growup.price10000";
    const string Grow2 = "com.wbw.onetime.growup.price30000";
    const string GrowLast = "com.wbw.onetime.growup.price300000";
    const string Pack = "com.wbw.pack.onetime.first";

    static UIShopIAPPart openIAPShop(App app)
    {
        UIShopIAPPart part = new UIShopIAPPart();
        part.Initialize(app.IAPSystem.PriceDic);
        return part;
    }

    static void buy(UIShopIAPPartItem item)
    {
        Engine.Click(item.BuyButton.gameObject, Vector2.zero);
        Engine.Advance(0.2f);
    }

    static string popupTitle(App app)
    {
        return app.UI.PopupWindow.gameObject.activeSelf ? app.UI.PopupWindow.Title.text : null;
    }

    [Fact]
    public void IAPShopListsGoodsInOrderAndAddsAPaidGrowthPack()
    {
        App app = TestGame.StartWorld();
        UIShopIAPPart part = openIAPShop(app);

        Assert.True(part.ItemDic[Grow1].gameObject.activeSelf);
        Assert.True(((UIShopIAPPartGrowthItem)part.ItemDic[Grow1]).Emphasis.activeSelf);
        Assert.False(part.ItemDic[Grow2].gameObject.activeSelf);
        Assert.Equal(StandInStore.PriceText, part.ItemDic[Pack].Cost.text);
        // The cheaper candy takes the book's left page.
        UIShopIAPPartItem cheap = part.ItemDic["com.wbw.candy.price1200"];
        Assert.Equal(cheap.transform.parent.GetComponent<UIShopBookTypeElement>().ItemLeft, cheap);
        Assert.False(cheap.BonusObj.activeSelf);

        long candy = UserProperty.Candy.Value;
        StandInStore.PayNext = true;
        buy(part.ItemDic[Grow1]);

        Assert.Equal(candy + 450, UserProperty.Candy.Value);
        Assert.Equal(app.Lang.Word(50790010), popupTitle(app));
        Assert.False(part.ItemDic[Grow1].gameObject.activeSelf);
        Assert.True(part.ItemDic[Grow2].gameObject.activeSelf);
        Assert.True(((UIShopIAPPartGrowthItem)part.ItemDic[Grow2]).Emphasis.activeSelf);
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothing()
    {
        App app = TestGame.StartWorld();
        UIShopIAPPart part = openIAPShop(app);
        long candy = UserProperty.Candy.Value;
        double gold = UserProperty.Gold.Value;

        buy(part.ItemDic[Pack]);

        Assert.Equal(app.Lang.Word(50790030), popupTitle(app));
        Assert.Equal(candy, UserProperty.Candy.Value);
        Assert.Equal(gold, UserProperty.Gold.Value);
        Assert.Empty(UserProperty.PurchasedPackages);
        Assert.True(part.ItemDic[Pack].gameObject.activeSelf);
        Assert.False(app.UI.Blocker.IsActive);
    }

    [Fact]
    public void PackagesAreRecordedOnceAndTheLastGrowthPackAddsItsBeast()
    {
        App app = TestGame.StartWorld();
        UIShopIAPPart part = openIAPShop(app);
        double gold = UserProperty.Gold.Value;

        StandInStore.PayNext = true;
        buy(part.ItemDic[Pack]);

        Assert.Equal(new[] { Pack }, UserProperty.PurchasedPackages);
        Assert.Equal(gold + 10000, UserProperty.Gold.Value);
        Assert.False(part.ItemDic[Pack].gameObject.activeSelf);

        // The first four packs are behind the player: the last one is on offer, again and again.
        for (int i = 0; i < 4; i++)
            UserProperty.PurchasedGrowthPackages.Add("bought" + i);
        part.ReloadInfo();
        StandInStore.PayNext = true;
        buy(part.ItemDic[GrowLast]);

        Assert.Contains(UserProperty.Beasts, beast => beast.ID == 1000350 && beast.IsLock);
        Assert.Equal(4, UserProperty.PurchasedGrowthPackages.Count);
        Assert.True(part.ItemDic[GrowLast].gameObject.activeSelf);
    }

    [Fact]
    public void AMeatItemShowsItsMeatAndIsBoughtWithCandy()
    {
        App app = TestGame.StartWorld();
        UIShopGamePart shop = GameHost.LobbyRuler.ShopGamePart;
        UIShopGamePartMeatItem plain = Engine.LoadSceneObject<UIShopGamePartMeatItem>("MeatPlain");
        UIShopGamePartMeatItem bonus = Engine.LoadSceneObject<UIShopGamePartMeatItem>("MeatBonus");
        UserProperty.Candy.Value = 20;
        long meat = UserProperty.Meat.Value;

        plain.Initialize(shop, "meat.price30", 30);
        bonus.Initialize(shop, "meat.price100", 100);

        Assert.Equal(100, plain.Name.Value);
        Assert.False(plain.BonusObj.activeSelf);
        Assert.Equal(50, bonus.Bonus.Value);
        Assert.True(bonus.BonusObj.activeSelf);

        // Too poor: the button is off, and a purchase asked for anyway is refused.
        Assert.False(plain.BuyButton.enabled);
        shop.BuyMeat(plain);
        Assert.Equal(20, UserProperty.Candy.Value);
        Assert.Equal(meat, UserProperty.Meat.Value);

        UserProperty.Candy.Value = 130;
        shop.ReloadInfoCandy();
        Engine.Click(bonus.BuyButton.gameObject, Vector2.zero);
        Engine.Advance(0.2f);

        Assert.Equal(30, UserProperty.Candy.Value);
        Assert.Equal(meat + 450, UserProperty.Meat.Value);
        Assert.Equal(app.Lang.Word(50790010), popupTitle(app));
        Engine.Click(app.UI.PopupWindow.RButton.gameObject, Vector2.zero);
        Assert.False(bonus.BuyButton.enabled);
    }
}
