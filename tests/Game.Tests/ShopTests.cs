/*
 * Drives the in-app and in-game shops through a freshly started world and checks what the player
 * sees and owns after each tap. Paid growth packs are offered one at a time, and each successful
 * purchase hides the bought item and emphasises the next. StandInStore.PayNext decides whether the
 * next purchase is paid, and a tap without it must leave candy, gold and recorded packages
 * unchanged.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Grow1 = "com.wbw.onetime.growup.price10000";
    const string Grow2 = "com.wbw.onetime.growup.price30000";
    const string GrowLast = "com.wbw.onetime.growup.price300000";
    const string Pack = "com.wbw.pack.onetime.first";

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own world on a new save
    /// folder.
    /// </summary>
    App app = TestGame.StartWorld();

    /// <summary>
    /// The part reads prices from PriceDic, so it only lists real prices once the store has loaded
    /// them.
    /// </summary>
    UIShopIAPPart openIAPShop()
    {
        UIShopIAPPart part = new UIShopIAPPart();
        part.Initialize(app.IAPSystem.PriceDic);
        return part;
    }

    /// <summary>
    /// The 0.2 second advance lets the click's purchase and popup finish before the test asserts.
    /// </summary>
    void tap(Button button)
    {
        Engine.Click(button.gameObject, Vector2.zero);
        Engine.Advance(0.2f);
    }

    /// <summary>
    /// &amp;&amp; stops at a hidden item, so only visible items are cast, and a visible item that
    /// is not a growth item throws.
    /// </summary>
    static bool emphasised(UIShopIAPPartItem item)
    {
        return item.gameObject.activeSelf && ((UIShopIAPPartGrowthItem)item).Emphasis.activeSelf;
    }

    [Fact]
    public void IAPShopListsGoodsAndAddsAPaidGrowthPack()
    {
        UIShopIAPPart part = openIAPShop();

        // On a fresh save only the first growth pack is shown and emphasised, and later packs stay
        // hidden.
        Assert.True(emphasised(part.ItemDic[Grow1]));
        Assert.False(part.ItemDic[Grow2].gameObject.activeSelf);
        Assert.Equal("₩5,000", part.ItemDic[Pack].Cost.text);
        Assert.Equal("₩10,000", part.ItemDic[Grow1].Cost.text);
        // The cheaper candy takes the book's left page.
        UIShopIAPPartItem cheap = part.ItemDic["com.wbw.candy.price1200"];
        Assert.Equal(cheap.transform.parent.GetComponent<UIShopBookTypeElement>().ItemLeft, cheap);

        long candy = UserProperty.Candy.Value;
        StandInStore.PayNext = true;
        tap(part.ItemDic[Grow1].BuyButton);

        // The expected gain is 450 candy, and the growth pack then moves on to Grow2.
        Assert.Equal(candy + 450, UserProperty.Candy.Value);
        Assert.Equal(app.Lang.Word(50790010), app.UI.PopupWindow.Title.text);
        Assert.False(part.ItemDic[Grow1].gameObject.activeSelf);
        Assert.True(emphasised(part.ItemDic[Grow2]));
    }

    [Fact]
    public void OfflineTheStoreWaitsForTheNetwork()
    {
        CloudTests.Offline(true);
        // The world is rebuilt while offline, replacing the one from the field, so PriceDic is
        // checked before the network returns.
        app = TestGame.StartWorld();
        bool waited = app.IAPSystem.PriceDic.Count == 0;
        CloudTests.Offline(false);
        // A 0.1 second advance back online is enough for the prices to load.
        Engine.Advance(0.1f);
        Assert.True(waited);
        Assert.Equal("₩1,200", openIAPShop().ItemDic["com.wbw.candy.price1200"].Cost.text);
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothing()
    {
        UIShopIAPPart part = openIAPShop();
        long candy = UserProperty.Candy.Value;
        double gold = UserProperty.Gold.Value;

        // PayNext is not set here, so the store does not pay and only the popup changes.
        tap(part.ItemDic[Pack].BuyButton);

        Assert.Equal(app.Lang.Word(50790030), app.UI.PopupWindow.Title.text);
        Assert.Equal(candy, UserProperty.Candy.Value);
        Assert.Equal(gold, UserProperty.Gold.Value);
        Assert.Empty(UserProperty.PurchasedPackages);
        Assert.True(part.ItemDic[Pack].gameObject.activeSelf);
    }

    [Fact]
    public void PackagesAreRecordedAndTheLastPackAddsItsBeast()
    {
        UIShopIAPPart part = openIAPShop();
        double gold = UserProperty.Gold.Value;

        StandInStore.PayNext = true;
        tap(part.ItemDic[Pack].BuyButton);

        Assert.Equal(new[] { Pack }, UserProperty.PurchasedPackages);
        Assert.Equal(gold + 10000, UserProperty.Gold.Value);
        Assert.False(part.ItemDic[Pack].gameObject.activeSelf);

        // With the first four packs bought, the last one stays on offer.
        for (int i = 0; i < 4; i++)
            UserProperty.PurchasedGrowthPackages.Add("bought" + i);
        // ReloadInfo re-reads PurchasedGrowthPackages, so four recorded packs make GrowLast the
        // emphasised offer.
        part.ReloadInfo();
        StandInStore.PayNext = true;
        tap(part.ItemDic[GrowLast].BuyButton);

        Assert.Contains(UserProperty.Beasts, beast => beast.ID == 1000350 && beast.IsLock);
        // The count stays at four, so buying GrowLast does not add to PurchasedGrowthPackages and
        // GrowLast stays emphasised.
        Assert.Equal(4, UserProperty.PurchasedGrowthPackages.Count);
        Assert.True(emphasised(part.ItemDic[GrowLast]));
    }

    [Fact]
    public void MeatItemShowsItsMeatAndIsBoughtWithCandy()
    {
        UIShopGamePart shop = GameHost.LobbyRuler.ShopGamePart;
        UIShopGamePartMeatItem plain = Engine.LoadSceneObject<UIShopGamePartMeatItem>("MeatPlain");
        UIShopGamePartMeatItem bonus = Engine.LoadSceneObject<UIShopGamePartMeatItem>("MeatBonus");
        // 20 candy is below both prices of 30 and 100, so both items start unaffordable.
        UserProperty.Candy.Value = 20;
        long meat = UserProperty.Meat.Value;

        plain.Initialize(shop, "meat.price30", 30);
        bonus.Initialize(shop, "meat.price100", 100);
        // The 30 candy item shows 100 meat and no bonus, while the 100 candy item shows a 50
        // bonus.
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
        // ReloadInfoCandy recomputes which buttons are enabled from the new balance of 130.
        shop.ReloadInfoCandy();
        tap(bonus.BuyButton);
        // 130 minus the price of 100 leaves 30 candy, and the meat goes up by 450.
        Assert.Equal(30, UserProperty.Candy.Value);
        Assert.Equal(meat + 450, UserProperty.Meat.Value);
        Assert.Equal(app.Lang.Word(50790010), app.UI.PopupWindow.Title.text);
        tap(app.UI.PopupWindow.RButton);
        // After the popup is closed, 30 candy is below 100, so the button turns off.
        Assert.False(bonus.BuyButton.enabled);
    }
}
