// Stands in for Unity IAP's store (UnityPurchasing and its controller): every purchase is answered unpaid unless a test sets StandInStore.PayNext.
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace UnityEngine.Purchasing
{
    // Stand-in only: nothing in the game may set it; a test does, to have one purchase paid.
    public static class StandInStore
    {
        public const string PriceText = "$0.99";

        // The next purchase started is paid (ProcessPurchase) and clears this; every other one is
        // answered OnPurchaseFailed(UserCancelled).
        public static bool PayNext;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.Definitions.ToArray();
            MainThreadDispatcher.NextFrame(() =>
            {
                if (Application.internetReachability == NetworkReachability.NotReachable || definitions.Length == 0)
                {
                    var reason = definitions.Length == 0 ? InitializationFailureReason.NoProductsAvailable : InitializationFailureReason.PurchasingUnavailable;
                    Console.WriteLine("store: initialise failed (" + reason + ")");
                    listener.OnInitializeFailed(reason);
                    return;
                }
                var controller = new StoreController(listener, definitions);
                Console.WriteLine("store: initialised, " + definitions.Length + " products");
                listener.OnInitialized(controller, controller);
            });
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
            this.products = new ProductCollection(definitions.Select(definition =>
                new Product(definition, new ProductMetadata(StandInStore.PriceText, definition.id), true)).ToArray());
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
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + (++this.transactions) + "\",\"ProductId\":\"" + id + "\"}";
            Console.WriteLine("store: purchase " + id + " paid");
            if (this.listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
            {
                this.unconfirmed.Add(product);
            }
        }
    }
}
