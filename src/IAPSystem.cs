/*
 * Registers each shop entry whose type is one of the three IAP goods as a store product, then
 * starts Unity IAP with this object as its listener. When the store reports it is ready, the
 * controller is kept and each product's localized price is written into PriceDic. BuyProduct
 * stores the caller's callbacks, and the store's answers then call them: ProcessPurchase reports
 * success, a user cancel calls onCancel, and any other failure reports false. Only one pair of
 * callbacks is held, so a purchase started before the last one answers replaces it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: its products are the shop's IAP goods; a purchase is answered paid, failed or cancelled.
/// </summary>
public class IAPSystem : IStoreListener
{
    /// <summary>
    /// Stays null until OnInitialized runs.
    /// </summary>
    private IStoreController controller;
    private Action<bool> onResult;
    private Action onCancel;

    // The store's price text of each product, which the IAP shop shows.
    public Dictionary<string, string> PriceDic = new Dictionary<string, string>();

    public IAPSystem()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (KeyValuePair<string, ShopDB> shopData in GameHost.GameDB.ShopDic)
        {
            eShopGoods type = shopData.Value.Type;
            if (type == eShopGoods.IAP_Package || type == eShopGoods.IAP_NotConsume || type == eShopGoods.IAP_Growth)
            {
                // The shop key becomes the product id, so BuyProduct and PriceDic use the shop's
                // own keys.
                builder.AddProduct(shopData.Key, ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string id, Action<bool> onResult, Action onCancel)
    {
        // A purchase made before the store is ready, or after it failed to start, answers false
        // without reaching the store.
        if (this.controller == null)
        {
            onResult(false);
            return;
        }

        this.onResult = onResult;
        this.onCancel = onCancel;
        this.controller.InitiatePurchase(id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        foreach (Product product in controller.products.all)
        {
            // Keyed by product id, so a later initialization overwrites the earlier price text.
            this.PriceDic[product.definition.id] = product.metadata.localizedPriceString;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialise failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        this.onResult(true);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        if (reason == PurchaseFailureReason.UserCancelled)
        {
            this.onCancel();
        }
        else
        {
            this.onResult(false);
        }
    }
}
