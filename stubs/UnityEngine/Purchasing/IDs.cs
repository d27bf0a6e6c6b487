// Stand-in for Unity IAP's UnityEngine.Purchasing.IDs (not the engine): a product's id in each store, by store name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) _byStore[store] = id;
        }

        internal string ForStore(string store) => store != null && _byStore.TryGetValue(store, out string id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
