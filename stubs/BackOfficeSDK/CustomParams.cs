// Stand-in for the BackOffice analytics SDK (not the real SDK): event parameters by value kind.
using System.Collections.Generic;
using System.Linq;

namespace BackOfficeSDK
{
    public class CustomParams
    {
        public Dictionary<string, long> MapLong { get; } = new Dictionary<string, long>();
        public Dictionary<string, double> MapDouble { get; } = new Dictionary<string, double>();
        public Dictionary<string, string> MapString { get; } = new Dictionary<string, string>();

        public void AddParam(string key, long value) { MapLong[key] = value; }
        public void AddParam(string key, double value) { MapDouble[key] = value; }
        public void AddParam(string key, string value) { MapString[key] = value; }

        public override string ToString()
        {
            return "{" + string.Join(", ", MapLong.Select(kv => kv.Key + "=" + kv.Value)
                .Concat(MapDouble.Select(kv => kv.Key + "=" + kv.Value))
                .Concat(MapString.Select(kv => kv.Key + "=" + kv.Value))) + "}";
        }
    }
}
