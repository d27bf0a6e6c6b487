// Stand-in for GameDevWare.Serialization (not the real package): names the serializer of a type.
using System;

namespace GameDevWare.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, Inherited = false)]
    public sealed class TypeSerializerAttribute : Attribute
    {
        public Type SerializerType { get; private set; }

        public TypeSerializerAttribute(Type serializerType)
        {
            if (serializerType == null) throw new ArgumentNullException("serializerType");
            SerializerType = serializerType;
        }
    }
}
