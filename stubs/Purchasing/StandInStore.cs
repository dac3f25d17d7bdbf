// Stands in for Unity IAP's store (UnityPurchasing and its controller): prices from the project's IAP catalog, as Unity IAP's fake
// store takes them; every purchase is answered unpaid unless a test sets StandInStore.PayNext.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace UnityEngine.Purchasing
{
    // Stand-in only: nothing in the game may set it; a test does, to have one purchase paid.
    public static class StandInStore
    {
        // The next purchase started is paid (ProcessPurchase) and clears this; every other one is
        // answered OnPurchaseFailed(UserCancelled).
        public static bool PayNext;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            MainThreadDispatcher.Run(initialize(listener, builder.Definitions.ToArray()));
        }

        // Offline, the store waits for the network rather than failing, as Unity IAP does.
        static IEnumerator initialize(IStoreListener listener, ProductDefinition[] definitions)
        {
            do
            {
                yield return null;
            }
            while (Application.internetReachability == NetworkReachability.NotReachable);
            // Fails only when no product was added; products missing from the catalog still pass,
            // marked unavailable, while Unity IAP fails with NoProductsAvailable when none is
            // available from the store.
            if (definitions.Length == 0)
            {
                Console.WriteLine("store: initialise failed (" + InitializationFailureReason.NoProductsAvailable + ")");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                yield break;
            }
            var controller = new StoreController(listener, definitions);
            Console.WriteLine("store: initialised, " + definitions.Length + " products");
            listener.OnInitialized(controller, controller);
        }
    }

    // The project's IAP catalog (Resources/IAPProductCatalog): each product with its store price.
    [Serializable]
    public class ProductCatalog
    {
        public CatalogItem[] products;

        [Serializable]
        public class CatalogItem
        {
            public string id;
            public string price;
        }
    }

    internal sealed class StoreController : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        private readonly List<Product> unconfirmed = new List<Product>();
        private Product inFlight;
        private int transactions;

        public ProductCollection products { get; private set; }

        public StoreController(IStoreListener listener, ProductDefinition[] definitions)
        {
            this.listener = listener;
            var catalog = JsonUtility.FromJson<ProductCatalog>(Resources.Load<TextAsset>("IAPProductCatalog").text);
            this.products = new ProductCollection(definitions.Select(definition =>
            {
                var item = Array.Find(catalog.products, i => i.id == definition.id);
                return new Product(definition, new ProductMetadata(item?.price ?? "", definition.id), item != null);
            }).ToArray());
        }

        public void InitiatePurchase(string productId)
        {
            this.InitiatePurchase(this.products.WithID(productId)
                ?? new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata("", productId), false));
        }

        public void InitiatePurchase(Product product)
        {
            if (this.products.WithID(product.definition.id) != product || !product.availableToPurchase)
            {
                this.refuse(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (this.inFlight != null)
            {
                this.refuse(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            bool pay = StandInStore.PayNext;
            StandInStore.PayNext = false;
            this.inFlight = product;
            MainThreadDispatcher.NextFrame(() => this.answer(product, pay));
        }

        void refuse(Product product, PurchaseFailureReason reason)
        {
            MainThreadDispatcher.NextFrame(() =>
            {
                Console.WriteLine("store: purchase " + product.definition.id + " refused (" + reason + ")");
                this.listener.OnPurchaseFailed(product, reason);
            });
        }

        void answer(Product product, bool pay)
        {
            string id = product.definition.id;
            this.inFlight = null;
            if (!pay)
            {
                Console.WriteLine("store: purchase " + id + " unpaid");
                this.listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            // This receipt lacks the Payload field that Unity IAP's receipt JSON carries beside
            // Store and TransactionID.
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + (++this.transactions) + "\",\"ProductId\":\"" + id + "\"}";
            Console.WriteLine("store: purchase " + id + " paid");
            if (this.listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
            {
                // Kept but never handed back, while Unity IAP delivers unfinished purchases to
                // ProcessPurchase again at the next initialisation.
                this.unconfirmed.Add(product);
            }
        }
    }
}
