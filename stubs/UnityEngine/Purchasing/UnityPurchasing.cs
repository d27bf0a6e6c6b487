// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing (not the engine): a billing stand-in that answers
// unpaid. Initialize hands the listener a store holding the configured products (no price is known: 0, no currency);
// every purchase fails with PaymentDeclined unless a test sets the stand-in-only StandInPurchaseReceipt, in which case
// the purchase succeeds with that receipt and ProcessPurchase is called. Restoring finds nothing.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static UnityPurchasing() => EngineLoop.OnReset += () => StandInPurchaseReceipt = null;

        /// <summary>Stand-in only: null (the default) makes purchases fail; a receipt string makes them succeed.</summary>
        public static string StandInPurchaseReceipt { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.products
                .Select(d => new Product(d, new ProductMetadata(0m, "")))
                .ToArray();
            var store = new Store(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            public Store(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (StandInPurchaseReceipt == null)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = StandInPurchaseReceipt;
                product.transactionID = Guid.NewGuid().ToString("N");
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product) { }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
