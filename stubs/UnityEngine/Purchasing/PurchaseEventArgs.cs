// Stand-in for Unity IAP's UnityEngine.Purchasing.PurchaseEventArgs (not the engine): the product just bought.
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;

        public Product purchasedProduct { get; }
    }
}
