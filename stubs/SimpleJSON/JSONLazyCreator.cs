// Stand-in for SimpleJSON's JSONLazyCreator (not the real package): stands for a missing key or index and adds itself to its parent once given a value.
namespace SimpleJSON
{
    /// <summary>
    /// Writing through a missing path, as in root["a"]["b"] = x, wraps x in a JSONClass keyed "b".
    /// The inner creator hands that to its parent, so each missing level is added once to the one
    /// above, and then _node is cleared.
    /// </summary>
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode _node;
        private readonly string _key;

        public JSONLazyCreator(JSONNode aNode, string aKey = null)
        {
            _node = aNode;
            _key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (_key == null)
            {
                _node.Add(aVal);
            }
            else
            {
                _node.Add(_key, aVal);
            }
            _node = null;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                var tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                var tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(JSONNode aItem)
        {
            var tmp = new JSONArray();
            tmp.Add(aItem);
            Set(tmp);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var tmp = new JSONClass();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override bool Equals(object obj) => obj == null || ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => "";

        // Reading a value creates it with its default, as the library does.
        public override int AsInt
        {
            get { Set(new JSONData("0")); return 0; }
            set { Set(new JSONData(value.ToString(System.Globalization.CultureInfo.InvariantCulture))); }
        }

        public override float AsFloat
        {
            get { Set(new JSONData("0")); return 0f; }
            set { Set(new JSONData(value.ToString(System.Globalization.CultureInfo.InvariantCulture))); }
        }

        public override bool AsBool
        {
            get { Set(new JSONData("false")); return false; }
            set { Set(new JSONData(value ? "true" : "false")); }
        }

        public override JSONArray AsArray
        {
            get
            {
                var tmp = new JSONArray();
                Set(tmp);
                return tmp;
            }
        }

        public override JSONClass AsObject
        {
            get
            {
                var tmp = new JSONClass();
                Set(tmp);
                return tmp;
            }
        }
    }
}
