/*
 * A meat shop entry fills its labels from the shop table row for its id and, on click, passes
 * itself to its owning shop part to buy.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class UIShopGamePartMeatItem : UIShopGamePartItem {

    public UIStringController Bonus;
    public GameObject BonusObj;


    public override void Initialize(UIShopGamePart master, string id, int price)
    {
        base.Initialize(master, id, price);
        var db = GameHost.GameDB.ShopDic[id]; 
        Name.Value = db.MeatCount;
        Bonus.Value = db.BonusCount;

        // BonusObj is only hidden here and never re-shown.
        if(db.BonusCount == 0)
        {
            BonusObj.SetActive(false);
        }

        BuyButton.onClick.AddListener(() =>
        {
             Master.BuyMeat(this);
        });
    }
}
