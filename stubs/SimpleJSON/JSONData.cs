// Stand-in for SimpleJSON's JSONData (not the real package): a value node holding its text.
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string _data;

        public JSONData(string aData)
        {
            _data = aData;
        }

        public override string Value
        {
            get { return _data; }
            set { _data = value; }
        }

        public override string ToString() => "\"" + Escape(_data) + "\"";
    }
}
