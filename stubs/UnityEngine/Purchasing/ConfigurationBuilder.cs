// Stand-in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder (not the engine): the products to ask the store for.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        internal HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveWhere(p => p.id == id);
            products.Add(new ProductDefinition(id, storeIDs?.ForStore(StandardPurchasingModule.StoreName) ?? id));
            return this;
        }
    }
}
