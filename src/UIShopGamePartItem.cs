using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One good of the game part of the shop, bought with candy.
/// </summary>
public class UIShopGamePartItem : MonoBehaviour
{
    public UIStringController Name;
    public Button BuyButton;
    public Text Cost;

    public UIShopGamePart Master { get; private set; }
    public string ID { get; private set; }
    public int Price { get; private set; }

    public virtual void Initialize(UIShopGamePart master, string id, int price)
    {
        Master = master;
        ID = id;
        Price = price;

        Cost.text = string.Format("{0:#,0}", price);

        master.Items.Add(this);
        master.ReloadInfoCandy();
    }
}
