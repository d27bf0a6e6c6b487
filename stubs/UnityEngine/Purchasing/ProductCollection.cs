// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductCollection (not the engine): the products the store holds.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        internal ProductCollection(Product[] products) => all = products;

        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }
}
