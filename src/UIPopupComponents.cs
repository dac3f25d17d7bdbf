/*
 * Builds and runs the in-app purchase section of the shop. UIShopIAPPart.Initialize reads the shop
 * table, spawns one UI item per growth pack, package and candy product with margins between the
 * groups, and keys each item by product ID in ItemDic. ReloadInfo then shows or hides items from
 * the user's purchase lists. Each buy button calls BuyGoods, which sends the ID to the store; on
 * success it credits goods through UIShopPart.ShowIAPSuccess, refreshes visibility, and may show a
 * next-pack popup or add a locked beast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIShopIAPPart : UIShopPart
{
    /// <summary>
    /// Maps product ID to its spawned UI item. BuyGoods searches it by value, so each item
    /// component should appear under one key only.
    /// </summary>
    public Dictionary<string, UIShopIAPPartItem> ItemDic = new Dictionary<string, UIShopIAPPartItem>();

    /// <summary>
    /// Filled in creation order: index 0 precedes the growth items, 1 the package items, 2 the
    /// candy book elements.
    /// </summary>
    public List<UIShopMargin> MarginList = new List<UIShopMargin>();

    public bool IsInitialized = false;
    
    /// <summary>
    /// Growth packs are offered in this order. ReloadInfo shows only the one at index
    /// PurchasedGrowthPackages.Count, and the index also picks each card's color and numeral.
    /// </summary>
    private List<string> orderGrowthPack = new List<string>()
    {
        "com.wbw.onetime.growup.price10000",
        "com.wbw.onetime.growup.price30000",
        "com.wbw.onetime.growup.price60000",
        "com.wbw.onetime.growup.price100000",
        "com.wbw.onetime.growup.price300000",
    };

    /// <summary>
    /// ReloadInfo counts unbought items whose ID contains this text to decide whether the package
    /// margin stays visible.
    /// </summary>
    private const string doublePackKeyword = "com.wbw.pack.onetime.first";

    public void Initialize(Dictionary<string, string> priceDic)
    {
        Dictionary<string, ShopDB> shopDic = GameHost.GameDB.ShopDic;

        List<ShopDB> iapPackages = new List<ShopDB>();

        foreach (KeyValuePair<string, ShopDB> shopData in shopDic)
        {
            if (shopData.Value.Type != eShopGoods.IAP_Package)
            {
                continue;
            }

            iapPackages.Add(shopData.Value);
        }

        // Sorted by ascending price, so cheaper packages are matched and spawned first.
        iapPackages.Sort((v1, v2) => { return v1.Price.CompareTo(v2.Price); });


        List<ShopDB> iapTypeCandies = new List<ShopDB>();

        foreach (KeyValuePair<string, ShopDB> shopData in shopDic)
        {
            if (shopData.Value.Type != eShopGoods.IAP_NotConsume)
            {
                continue;
            }
            
            iapTypeCandies.Add(shopData.Value);
        }

        iapTypeCandies.Sort((v1, v2) => { return v1.Price.CompareTo(v2.Price); });


        // For each package, every shop entry with the same candy, bonus and price is collected,
        // including the package itself. An ID collected twice makes the later ItemDic.Add throw
        // ArgumentException.
        List<string> pkgGoodsIDs = new List<string>();

        for (int i = 0; i < iapPackages.Count; i++)
        {
            int candy = iapPackages[i].CandyCount;
            int bonus = iapPackages[i].BonusCount;
            int price = iapPackages[i].Price;

            foreach (KeyValuePair<string, ShopDB> shopData in shopDic)
            {
                if (shopData.Value.CandyCount == candy && shopData.Value.BonusCount == bonus && shopData.Value.Price == price)
                {
                    pkgGoodsIDs.Add(shopData.Key);
                }
            }
        }

        List<string> typeCandyIDs = new List<string>();

        for (int i = 0; i < iapTypeCandies.Count; i++)
        {
            int candy = iapTypeCandies[i].CandyCount;
            int bonus = iapTypeCandies[i].BonusCount;
            int price = iapTypeCandies[i].Price;

            foreach (KeyValuePair<string, ShopDB> shopData in shopDic)
            {
                if (shopData.Value.CandyCount == candy && shopData.Value.BonusCount == bonus && shopData.Value.Price == price)
                {
                    typeCandyIDs.Add(shopData.Key);
                }
            }
        }


        // 프리팹 가져오기
        UIShopMargin spanPrefab = GameHost.Bind.Lobby.ShopIAPMargin;
        // Margins and items are spawned group by group; the first margin and the growth items are
        // repositioned by sibling index further down.
        GameObject tttTTT1 = GameObjectCreator.MakeBro(spanPrefab.gameObject, 1.0f);
        UIShopMargin margin1 = tttTTT1.GetComponent<UIShopMargin>();
        MarginList.Add(margin1);

        UIShopIAPPartGrowthItem growItemPrefab = GameHost.Bind.Lobby.ShopIAPGrowthElement;

        for (int i = 0; i < orderGrowthPack.Count; i++)
        {
            GameObject tttTTT4 = GameObjectCreator.MakeBro(growItemPrefab.gameObject, 1.0f);
            UIShopIAPPartGrowthItem growItem = tttTTT4.GetComponent<UIShopIAPPartGrowthItem>();

            ItemDic.Add(orderGrowthPack[i], growItem);
        }

        GameObject tttTTT2 = GameObjectCreator.MakeBro(spanPrefab.gameObject, 1.0f);
        UIShopMargin margin2 = tttTTT2.GetComponent<UIShopMargin>();
        MarginList.Add(margin2);

        UIShopIAPPartPackItem packItemPrefab = GameHost.Bind.Lobby.ShopIAPPackageElement;

        for (int i = 0; i < pkgGoodsIDs.Count; i++)
        {
            GameObject tttTTT3 = GameObjectCreator.MakeBro(packItemPrefab.gameObject, 1.0f);
            UIShopIAPPartPackItem packItem = tttTTT3.GetComponent<UIShopIAPPartPackItem>();

            ItemDic.Add(pkgGoodsIDs[i], packItem);
        }

        GameObject tttTTT5 = GameObjectCreator.MakeBro(spanPrefab.gameObject, 1.0f);
        UIShopMargin margin3 = tttTTT5.GetComponent<UIShopMargin>();
        MarginList.Add(margin3);

        UIShopBookTypeElement bookElementPrefab = GameHost.Bind.Lobby.ShopIAPElement;

        List<string> typeCandyHolder = new List<string>();

        // Candy products are placed two per book element, left then right. With an odd count, the
        // last ID stays in the holder and gets no item.
        for (int i = 0; i < typeCandyIDs.Count; i++)
        {
            typeCandyHolder.Add(typeCandyIDs[i]);
                    
            if (typeCandyHolder.Count == 2)
            {
                GameObject goBook = GameObjectCreator.MakeBro(bookElementPrefab.gameObject, 1.0f);
                UIShopBookTypeElement bookElement = goBook.GetComponent<UIShopBookTypeElement>();
                bookElement.Initialize<UIShopIAPPartItem>();

                ItemDic.Add(typeCandyHolder[0], bookElement.ItemLeft.GetComponent<UIShopIAPPartItem>());
                ItemDic.Add(typeCandyHolder[1], bookElement.ItemRight.GetComponent<UIShopIAPPartItem>());

                typeCandyHolder.Clear();
            }    
        }

        foreach (KeyValuePair<string, UIShopIAPPartItem> item in ItemDic)
        {
            // priceDic must hold a price string for every key in ItemDic, or the indexer throws
            // KeyNotFoundException.
            item.Value.Initialize(this, item.Key, priceDic[item.Key]);
        }


        // Each SetAsFirstSibling pushes the earlier ones down, so after the loop the growth items
        // stand in reverse order, with the last pack first. SendMessage reaches SetColor and
        // SetRomeNumber on each growth item with index i.
        for (int i = 0; i < orderGrowthPack.Count; i++)
        {
            string pkgKey = orderGrowthPack[i];

            ItemDic[pkgKey].transform.SetAsFirstSibling();
            ItemDic[pkgKey].SendMessage("SetColor", i);
            ItemDic[pkgKey].SendMessage("SetRomeNumber", i);
        }

        // The first margin is moved above the growth items and hidden.
        MarginList[0].transform.SetAsFirstSibling();
        MarginList[0].gameObject.SetActive(false);

        int pkgDoubleSiblingIndex = orderGrowthPack.Count + 1; // 보이지 않더라도 인덱스 해줘어야함
        // With five growth packs this is index 6: margin 0 at 0, the growth items at 1 to 5, then
        // this margin.
        MarginList[1].transform.SetSiblingIndex(pkgDoubleSiblingIndex);

        spanPrefab.gameObject.SetActive(false);
        bookElementPrefab.gameObject.SetActive(false);
        packItemPrefab.gameObject.SetActive(false);
        growItemPrefab.gameObject.SetActive(false);

        // Needs ItemDic filled and every item initialized, since it toggles their buttons and
        // objects.
        ReloadInfo();

        IsInitialized = true;
    }

    public void ReloadInfo()
    {
        // For example, with two growth packs recorded, thisGrowthKey is the third ID in
        // orderGrowthPack; at five or more it is "nothing" and no growth item matches.
        int boughtGrowth = UserProperty.PurchasedGrowthPackages.Count;

        // RegistPurchasedPackage never records the last growth pack, so the count stops at four
        // and that pack stays offered.
        string thisGrowthKey = boughtGrowth < orderGrowthPack.Count ? orderGrowthPack[boughtGrowth] : "nothing";


        int showItemCount = 0;

        foreach (KeyValuePair<string, UIShopIAPPartItem> item in ItemDic)
        {
            // base, package 아이템 한번 구매하면 사라짐
            if (UserProperty.PurchasedPackages.Contains(item.Key))
            {
                // Bought package IDs are hidden and their buttons disabled. The growth branch
                // below re-enables an ID only if it is also in orderGrowthPack.
                item.Value.BuyButton.enabled = false;
                item.Value.gameObject.SetActive(false); 
            }
            else if (item.Key.Contains(doublePackKeyword))
            {
                // Counts only unbought double-pack items.
                showItemCount++;
            }

            // growth 아이템들 보일지 결정
            if (orderGrowthPack.Contains(item.Key))
            {
                // Exactly one growth item, the next in sequence, is shown and emphasized; every
                // other growth item is hidden, bought or not.
                if (thisGrowthKey == item.Key)
                {
                    item.Value.BuyButton.enabled = true;
                    item.Value.gameObject.SetActive(true);

                    item.Value.SendMessage("ExecuteEmphasis");
                }
                else
                {
                    item.Value.BuyButton.enabled = false;
                    item.Value.gameObject.SetActive(false);
                }
            }
        }

        // With no double-pack item left, the margin above the package group is hidden. Nothing
        // here shows it again when the count is positive.
        if (showItemCount == 0)
        {
            MarginList[1].gameObject.SetActive(false);
        }
    }

    public void BuyGoods(UIShopIAPPartItem item)
    {
        string requestedGoodsID = string.Empty;

        foreach (KeyValuePair<string, UIShopIAPPartItem> kv in ItemDic)
        {
            // Reverse lookup by reference. An item missing from ItemDic leaves the ID empty and
            // shows a NO_ID failure without contacting the store.
            if (kv.Value == item)
            {
                requestedGoodsID = kv.Key;
                break;
            }
        }

        if (string.IsNullOrEmpty(requestedGoodsID))
        {
            ShowAlertFail(eResultShop.NO_ID);
            return;
        }

        // The blocker stays up until one of the two callbacks dismisses it.
        App.Instance.UI.CallBlocker(true);

        App.Instance.IAPSystem.BuyProduct(requestedGoodsID,
            (bool isSuccess) => {
                if (isSuccess)
                {
                    // Runs before ReloadInfo because it credits the goods and records the
                    // purchase, which ReloadInfo then reads to hide or advance items.
                    ShowIAPSuccess(requestedGoodsID);

                    App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_BuyCandy", 0.0f, false);

                    ReloadInfo();

                    ShowPopupNextPack(requestedGoodsID);

                    PackageAddBeast(requestedGoodsID);
                }
                else
                {
                    ShowAlertFail(eResultShop.DISCONNECT);
                }
                App.Instance.UI.DismissBlocker();
            },
            () => {
                // The second callback handles a user cancel: alert, then unblock.
                ShowAlertCancel();
                App.Instance.UI.DismissBlocker();
            }
        );
    }

    private void ShowPopupNextPack(string requestedGoodsID)
    {
        if (orderGrowthPack.Contains(requestedGoodsID))
        {
            App.Localize lang = App.Instance.Lang;

            int nextPackNumber = 0;

            for (int i = 0; i < orderGrowthPack.Count; i++)
            {
                if (orderGrowthPack[i] == requestedGoodsID)
                {
                    // For example, buying orderGrowthPack[0] gives 1 and the popup names pack
                    // "II". Buying the last pack gives 5, which falls to the return with no popup.
                    nextPackNumber = i + 1;
                    break;
                }
            }

            string rome = string.Empty;

            if (nextPackNumber == 0)
            {
                rome = "I";
            }
            else if (nextPackNumber == 1)
            {
                rome = "II";
            }
            else if (nextPackNumber == 2)
            {
                rome = "III";
            }
            else if (nextPackNumber == 3)
            {
                rome = "IV";
            }
            else if (nextPackNumber == 4)
            {
                rome = "V";
            }
            else
            {
                return;
            }

            UIWindowInfo nextPackPopup = new UIWindowInfo()
            {
                Title = lang.Word(50790010),
                Content = string.Format(lang.Word(50793003), rome)
            };

            nextPackPopup.LBActive = false;
            nextPackPopup.MBActive = false;

            nextPackPopup.RBActive = true;
            nextPackPopup.RBttnText = lang.Word(10);
            nextPackPopup.RBttnAction = () => { };

            // The back key runs the same empty confirm action.
            nextPackPopup.BackAction = () => {
                nextPackPopup.RBttnAction.Invoke();
            };

            nextPackPopup.WidthSize = 155;
            nextPackPopup.HeightSize = 90;

            App.Instance.UI.ShowPopupWindow(nextPackPopup);
        }
    }

    private void PackageAddBeast(string requestedGoodsID)
    {
        // Only the last growth pack adds beast 1000350 at the lobby center offset, already locked,
        // and then displays its lock info.
        if (requestedGoodsID != "com.wbw.onetime.growup.price300000")
        {
            return;
        }

        int beastID = 1000350;

        Vector2 offset = GameHost.GameScreen.LobbyOffsetCenter;

        BeastSpirit beast = GameHost.LobbyRuler.AddNewBeastSpirit(beastID, offset, 1.0f, ePawnState.Lobby_Idle);

        beast.SelfData.IsLock = true;

        beast.DisplayLockInfo();
    }
}

/// <summary>
/// Growth-pack card. Besides base setup, it shows the pack name and one of two description strings;
/// UIShopIAPPart drives its color, numeral and emphasis through SendMessage.
/// </summary>
public class UIShopIAPPartGrowthItem : UIShopIAPPartItem
{
    public UIStringController PackageName = null;

    public Image Back = null;

    public GameObject Emphasis = null;

    public GameObject OneTimeLebel = null;

    public UIStringController Descript = null;

    public GameObject AddDescriptText = null;

    public override void Initialize(UIShopIAPPart master, string id, string price)
    {
        base.Initialize(master, id, price);

        ShopDB data = GameHost.GameDB.ShopDic[id];

        PackageName.ChangeStringID(data.GoodsStringID);

        // Emphasis starts hidden; ReloadInfo turns it on for the pack currently offered.
        Emphasis.gameObject.SetActive(false);

        // Every pack but the last shows the one-time label; the last shows the extra description
        // text instead.
        if (id != "com.wbw.onetime.growup.price300000")
        {
            AddDescriptText.SetActive(false);
            OneTimeLebel.SetActive(true);
            Descript.ChangeStringID(50793002);
        }
        else
        {
            AddDescriptText.SetActive(true);
            OneTimeLebel.SetActive(false);
            Descript.ChangeStringID(50793005);
        }
    }

    public void SetColor(int index)
    {
        // index must be within ShopIAPGrowthPackColors; UIShopIAPPart passes 0 to 4.
        Back.color = GameHost.Bind.Lobby.ShopIAPGrowthPackColors[index];
    }

    public void SetRomeNumber(int index)
    {
        // An index outside 0 to 4 leaves the text empty.
        string rome = string.Empty;

        if (index == 0)
        {
            rome = "I";
        }
        else if (index == 1)
        {
            rome = "II";
        }
        else if (index == 2)
        {
            rome = "III";
        }
        else if (index == 3)
        {
            rome = "IV";
        }
        else if (index == 4)
        {
            rome = "V";
        }

        PackageName.SetTextValue(rome);
    }

    public void ExecuteEmphasis()
    {
        Emphasis.gameObject.SetActive(true);
    }
}

/// <summary>
/// Base shop card filled from the ShopDB row for its ID: candy count, bonus, gold, icon and the
/// store price string. Its buy button hands the card itself back to UIShopIAPPart.BuyGoods.
/// </summary>
public class UIShopIAPPartItem : MonoBehaviour
{
    public UIStringController Name = null;

    public UIStringController Bonus = null;
    public GameObject BonusObj = null;

    public UIStringController Omake = null;
    public GameObject OmakeObj = null;

    public Image Icon = null;

    public Button BuyButton = null;

    public Text Cost = null;

    public eShopGoods ItemType
    {
        get;
        set;
    }

    protected UIShopIAPPart Master;

    protected string ID { get; set; }

    public virtual void Initialize(UIShopIAPPart master, string id, string price)
    {
        Master = master;
        ID = id;


        ShopDB data = GameHost.GameDB.ShopDic[id];

        // ShopIconDic must contain the ID, or the indexer throws.
        Icon.sprite = App.Instance.UIElements.ShopIconDic[id];

        Name.ForceInitialize();
        Bonus.ForceInitialize();
        Omake.ForceInitialize();

        Name.Value = data.CandyCount;
        Bonus.Value = data.BonusCount;
        ItemType = data.Type;

        // Zero bonus and zero gold rows are hidden; nothing here shows them again.
        if (data.BonusCount == 0)
        {
            BonusObj.SetActive(false);
        }

        // Omake

        Omake.ShortValue = true;
        Omake.Value = data.GoldCount;

        if (data.GoldCount == 0)
        {
            OmakeObj.SetActive(false);
        }


        // price is the display string passed in from priceDic, not the table's numeric Price.
        Cost.text = price;

        // Each call adds one more listener, so a second Initialize on the same card makes one
        // click call BuyGoods twice.
        BuyButton.onClick.AddListener(() => {
            Master.BuyGoods(this);
        });
    }
}

/// <summary>
/// Package card that also shows the package name and the candy plus bonus total; for example, 100
/// candy and 20 bonus display 120.
/// </summary>
public class UIShopIAPPartPackItem : UIShopIAPPartItem
{
    public UIStringController PackageName = null;

    public UIStringController Total = null;

    public override void Initialize(UIShopIAPPart master, string id, string price)
    {
        base.Initialize(master, id, price);

        ShopDB data = GameHost.GameDB.ShopDic[id];

        int total = data.CandyCount + data.BonusCount;

        Total.Value = total;

        PackageName.ChangeStringID(data.GoodsStringID);
    }
}

/// <summary>
/// Separator row between shop groups; it only holds references, and UIShopIAPPart positions and
/// hides it.
/// </summary>
public class UIShopMargin : MonoBehaviour
{

    public GameObject LineLeft = null;
    public GameObject TitleObj = null;
    public UIStringController GroupTitle = null;

    public GameObject LineRight = null;
}

/// <summary>
/// Popups shared by shop parts; ShowIAPSuccess also credits goods and saves. Each popup has one
/// confirm button, and the back key runs the same action.
/// </summary>
public class UIShopPart
{
    public void ShowAlertFail(eResultShop errorCode)
    {
        App.Localize lang = App.Instance.Lang;

        // The error code is shown by its enum name through ToString.
        UIWindowInfo failPopup = new UIWindowInfo()
        {
            Title = lang.Word(50790020),
            Content = string.Format(lang.Word(50790021), errorCode.ToString())
        };

        failPopup.LBActive = false;
        failPopup.MBActive = false;

        failPopup.RBActive = true;
        failPopup.RBttnText = lang.Word(10);      // 확인
        failPopup.RBttnAction = () => { };

        failPopup.BackAction = () => {
            failPopup.RBttnAction.Invoke();
        };

        failPopup.WidthSize = 150;
        failPopup.HeightSize = 140;

        App.Instance.UI.ShowPopupWindow(failPopup);
    }

    public void ShowAlertCancel()
    {
        App.Localize lang = App.Instance.Lang;

        UIWindowInfo cancelPopup = new UIWindowInfo()
        {
            Title = lang.Word(50790030),
            Content = lang.Word(50790031)
        };

        cancelPopup.LBActive = false;
        cancelPopup.MBActive = false;

        cancelPopup.RBActive = true;
        cancelPopup.RBttnText = lang.Word(10);
        cancelPopup.RBttnAction = () => { };

        cancelPopup.BackAction = () => {
            cancelPopup.RBttnAction.Invoke();
        };

        cancelPopup.WidthSize = 150;
        cancelPopup.HeightSize = 100;

        App.Instance.UI.ShowPopupWindow(cancelPopup);
    }

    public void ShowIAPSuccess(string itemKey)
    {
        // 아이템 수량 증가시키기
        int candy = GameHost.GameDB.ShopDic[itemKey].CandyCount;
        // The candy credited is candy plus bonus, for example 100 + 20 = 120; GoldCount is added
        // as a double.
        candy += GameHost.GameDB.ShopDic[itemKey].BonusCount;
        double gold = GameHost.GameDB.ShopDic[itemKey].GoldCount;

        UserProperty.Candy.Value += candy;
        UserProperty.Gold.Value += gold;

        // Recorded before the save below, so the purchase lists persist together with the new
        // balances.
        RegistPurchasedPackage(itemKey);
                

        App.Localize lang = App.Instance.Lang;

        UIWindowInfo result = new UIWindowInfo()
        {
            Title = lang.Word(50790010),        // 구매 완료
            Content = lang.Word(50790011)       // 구매 성공
        };

        result.LBActive = false;
        result.MBActive = false;

        result.RBActive = true;
        result.RBttnText = lang.Word(10);      // 확인
        result.RBttnAction = () => {
            // Runs only when the user confirms or backs out of the popup; the equipment reward is
            // gated by account level.
            if (UserProperty.AccountLevel.Value >= GameHost.GameDB.EquipFindAllowAccountLevel)
            {
                GameHost.LobbyRuler.RewardEquipItem();
            }

            // The last growth pack also shows a splash naming beast 1000350 in color and announces
            // it; UIShopIAPPart.PackageAddBeast adds the beast itself.
            if (itemKey == "com.wbw.onetime.growup.price300000")
            {
                int PopupBeast = 1000350;
                string PopupBeastName = App.Instance.Lang.Word(PopupBeast);
                string Colors = string.Format("<color=#d19fff>[{0}]</color>", PopupBeastName);
                string PopupString = App.Instance.Lang.Word(1901113);
                PopupString = string.Format(PopupString, Colors);
                App.Instance.UI.ShowSplash(PopupString);

                GameHost.LobbyRuler.RequestAnnounceNewBeast(PopupBeast);
            }
        };

        result.BackAction = () => {
            result.RBttnAction.Invoke();
        };

        result.WidthSize = 150;
        result.HeightSize = 95;

        // Saved before the popup opens, so the credit persists even if the popup is never
        // confirmed.
        UserProperty.SaveData(true);

        App.Instance.UI.ShowPopupWindow(result);
    }

    public void ShowGamePartSuccess()
    {
        App.Localize lang = App.Instance.Lang;

        UIWindowInfo result = new UIWindowInfo()
        {
            Title = lang.Word(50790010),        // 구매 완료
            Content = lang.Word(50790011)       // 구매 성공
        };

        result.LBActive = false;
        result.MBActive = false;

        result.RBActive = true;
        result.RBttnText = lang.Word(10);      // 확인
        result.RBttnAction = () => {
            // Confirming refreshes the candy and gold displays of the game-currency shop part.
            GameHost.LobbyRuler.ShopGamePart.ReloadInfoCandy();
            GameHost.LobbyRuler.ShopGamePart.ReloadInfoGold();
        };

        result.BackAction = () => {
            result.RBttnAction.Invoke();
        };

        result.WidthSize = 150;
        result.HeightSize = 95;

        App.Instance.UI.ShowPopupWindow(result);
    }

    private void RegistPurchasedPackage(string goodsKey)
    {
        Dictionary<string, ShopDB> table = GameHost.GameDB.ShopDic;

        // Only IAP_Package and IAP_Growth products are recorded; every other type returns here.
        if (table[goodsKey].Type != eShopGoods.IAP_Package && table[goodsKey].Type != eShopGoods.IAP_Growth)
        {
            return;
        }

        if (table[goodsKey].Type == eShopGoods.IAP_Package)
        {
            if (UserProperty.PurchasedPackages.Contains(goodsKey) == false)
            {
                UserProperty.PurchasedPackages.Add(goodsKey);
            }
        }
        else if (table[goodsKey].Type == eShopGoods.IAP_Growth)
        {
            if (goodsKey == "com.wbw.onetime.growup.price300000")
            {
                // The last growth pack is never recorded, so it can be bought again, and the
                // growth count stays below orderGrowthPack.Count.
                return;
            }

            // The Contains check keeps each ID listed once, so the count reflects distinct packs.
            if (UserProperty.PurchasedGrowthPackages.Contains(goodsKey) == false)
            {
                UserProperty.PurchasedGrowthPackages.Add(goodsKey);
            }
        }
    }
}
