// Stand-in for GameDevWare.Serialization (not the real package): a writer that records tokens; Flush encodes them.
using System;
using System.Collections.Generic;

namespace GameDevWare.Serialization
{
    public abstract class JsonWriterBase : IJsonWriter
    {
        protected readonly List<KeyValuePair<JsonToken, object>> Tokens = new List<KeyValuePair<JsonToken, object>>();

        protected JsonWriterBase(SerializationContext context)
        {
            Context = context ?? new SerializationContext();
        }

        public SerializationContext Context { get; private set; }

        public void Write(string value)
        {
            if (value == null) WriteNull();
            else Add(JsonToken.StringLiteral, value);
        }

        public void Write(long number) { Add(JsonToken.Number, number); }
        public void Write(ulong number) { Add(JsonToken.Number, number); }
        public void Write(float number) { Add(JsonToken.Number, number); }
        public void Write(double number) { Add(JsonToken.Number, number); }
        public void Write(bool value) { Add(JsonToken.Boolean, value); }
        public void Write(DateTime value) { Add(JsonToken.DateTime, value); }
        public void WriteMember(string memberName) { Add(JsonToken.Member, memberName); }
        // Counts are worked out from the tokens when they are encoded.
        public void WriteObjectBegin(int numberOfMembers) { Add(JsonToken.StartObject, null); }
        public void WriteObjectEnd() { Add(JsonToken.EndObject, null); }
        public void WriteArrayBegin(int numberOfMembers) { Add(JsonToken.StartArray, null); }
        public void WriteArrayEnd() { Add(JsonToken.EndArray, null); }
        public void WriteNull() { Add(JsonToken.Null, null); }

        public abstract void Flush();

        private void Add(JsonToken token, object value)
        {
            Tokens.Add(new KeyValuePair<JsonToken, object>(token, value));
        }
    }
}
