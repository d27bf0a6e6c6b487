// Stand-in for SimpleJSON's JSONClass (not the real package): an object node keyed by name, enumerated as KeyValuePair<string, JSONNode>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    /// <summary>
    /// Re-adding a key replaces its value, a null or empty key gets a fresh GUID, and integer
    /// indexes follow dictionary order.
    /// </summary>
    public class JSONClass : JSONNode, IEnumerable
    {
        private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { return _dict.TryGetValue(aKey, out var node) ? node : new JSONLazyCreator(this, aKey); }
            set { _dict[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= _dict.Count ? null : _dict.ElementAt(aIndex).Value; }
        }

        public override int Count => _dict.Count;

        public override void Add(string aKey, JSONNode aItem)
        {
            _dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var pair in _dict)
            {
                yield return pair;
            }
        }

        public override string ToString() => "{" + string.Join(", ", _dict.Select(p => "\"" + Escape(p.Key) + "\":" + p.Value.ToString())) + "}";
    }
}
