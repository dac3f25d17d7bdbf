/// <summary>
/// A shop good's kind: three in-app purchase kinds, and meat.
/// </summary>
public enum eShopGoods
{
    IAP_Package,
    IAP_NotConsume,
    IAP_Growth,
    Meat,
}
