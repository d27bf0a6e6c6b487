// Stand-in for SimpleJSON's JSONArray (not the real package): a list node.
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON
{
    /// <summary>
    /// Reading out of range gives a lazy creator; writing out of range appends rather than placing
    /// the value at that index.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= _list.Count)
                {
                    return new JSONLazyCreator(this);
                }
                return _list[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= _list.Count)
                {
                    _list.Add(value);
                }
                else
                {
                    _list[aIndex] = value;
                }
            }
        }

        public override int Count => _list.Count;

        public override void Add(string aKey, JSONNode aItem)
        {
            _list.Add(aItem);
        }

        public IEnumerator GetEnumerator() => _list.GetEnumerator();

        public override string ToString() => "[ " + string.Join(", ", _list) + " ]";
    }
}
