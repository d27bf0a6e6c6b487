// Stand-in for GameDevWare.Serialization (not the real package): a reader over a decoded list of tokens.
using System.Collections.Generic;

namespace GameDevWare.Serialization
{
    public abstract class JsonReaderBase : IJsonReader
    {
        protected readonly List<KeyValuePair<JsonToken, object>> Tokens = new List<KeyValuePair<JsonToken, object>>();
        private int _index = -1;

        protected JsonReaderBase(SerializationContext context)
        {
            Context = context ?? new SerializationContext();
        }

        public SerializationContext Context { get; private set; }

        public JsonToken Token
        {
            get
            {
                if (_index < 0) return JsonToken.None;
                return _index < Tokens.Count ? Tokens[_index].Key : JsonToken.EndOfStream;
            }
        }

        public object RawValue { get { return _index >= 0 && _index < Tokens.Count ? Tokens[_index].Value : null; } }

        public IValueInfo Value { get { return new ValueInfo(RawValue); } }

        public bool NextToken()
        {
            if (_index < Tokens.Count) _index++;
            return _index < Tokens.Count;
        }

        public bool IsEndOfStream()
        {
            return _index >= Tokens.Count;
        }

        protected void Add(JsonToken token, object value)
        {
            Tokens.Add(new KeyValuePair<JsonToken, object>(token, value));
        }
    }
}
