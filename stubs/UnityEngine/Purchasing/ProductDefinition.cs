// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductDefinition (not the engine): a product's ids and type.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; }
        public string storeSpecificId { get; }
    }
}
