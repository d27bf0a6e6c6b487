// Stand-in for the devtodev analytics SDK (not the real SDK): the parameters of a custom event.
using System.Collections.Generic;

namespace DevToDev
{
    public class CustomEventParams
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void AddParam(string name, int value) { _values[name] = value; }
        public void AddParam(string name, double value) { _values[name] = value; }
        public void AddParam(string name, string value) { _values[name] = value; }

        public override string ToString()
        {
            return Analytics.Join(_values);
        }
    }
}
