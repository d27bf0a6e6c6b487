// Stand-in for GameDevWare.Serialization (not the real package): base of every serializer of one type.
using System;

namespace GameDevWare.Serialization
{
    public abstract class TypeSerializer
    {
        public abstract Type SerializedType { get; }

        // Reads the value at the reader's token and leaves the reader on the value's last token.
        public abstract object Deserialize(IJsonReader reader);

        public abstract void Serialize(IJsonWriter writer, object value);
    }
}
