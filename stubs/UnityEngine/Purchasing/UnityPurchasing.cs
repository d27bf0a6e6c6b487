// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing (not the engine): a billing stand-in that answers
// unpaid. Initialize hands the listener a store holding the configured products at the prices of its catalogue (the
// game's StoreProductsData, then StoreCatalogue.json beside it for the offers' products, in USD; 0 for a product
// neither lists);
// every purchase fails with PaymentDeclined unless a test sets the stand-in-only StandInPurchaseReceipt, in which case
// the purchase succeeds with that receipt and ProcessPurchase is called; the receipts it issued are kept for the game's
// server stand-in to validate. Restoring finds nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static UnityPurchasing() => EngineLoop.OnReset += () =>
        {
            StandInPurchaseReceipt = null;
            lock (Issued) Issued.Clear();
        };

        // The receipts handed out with a purchase, with their product's id.
        private static readonly List<(string receipt, string productId)> Issued = new List<(string, string)>();

        /// <summary>Stand-in only: the receipts issued (as the store's record of them), for the server stand-in.</summary>
        internal static List<(string receipt, string productId)> IssuedReceipts()
        {
            lock (Issued) return Issued.ToList();
        }

        /// <summary>Stand-in only: null (the default) makes purchases fail; a receipt string makes them succeed.</summary>
        public static string StandInPurchaseReceipt { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.products
                .Select(d => new Product(d, new ProductMetadata(PriceOf(d.id), "USD")))
                .ToArray();
            var store = new Store(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        private static decimal PriceOf(string id)
        {
            var catalogue = Resources.Load<TextAsset>("StoreProductsData");
            JToken product = catalogue == null ? null : JObject.Parse(catalogue.text)["ProductsData"]?.FirstOrDefault(p => (string)p["productKey"] == id);
            product ??= JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreCatalogue.json")))["ProductsData"]
                .FirstOrDefault(p => (string)p["productKey"] == id);
            return product == null ? 0m : (decimal)product["price"];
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
                lock (Issued) Issued.Add((product.receipt, product.definition.id));
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product) { }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
