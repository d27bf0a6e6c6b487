// Stand-in for GameDevWare.Serialization (not the real package): options and the serializer of each type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GameDevWare.Serialization.Serializers;

namespace GameDevWare.Serialization
{
    public class SerializationContext
    {
        private readonly Dictionary<Type, TypeSerializer> _serializers = new Dictionary<Type, TypeSerializer>();

        public SerializationOptions Options { get; set; }
        public Encoding Encoding { get; set; } = Json.DefaultEncoding;
        public Func<Type, TypeSerializer> EnumSerializerFactory { get; set; }

        public TypeSerializer GetSerializerForType(Type valueType)
        {
            if (valueType == null) throw new ArgumentNullException("valueType");
            TypeSerializer serializer;
            if (_serializers.TryGetValue(valueType, out serializer)) return serializer;

            var underlying = Nullable.GetUnderlyingType(valueType);
            var attributes = valueType.GetCustomAttributes(typeof(TypeSerializerAttribute), false);
            if (underlying != null)
                serializer = GetSerializerForType(underlying);
            else if (attributes.Length > 0)
                serializer = CreateCustomSerializer(((TypeSerializerAttribute)attributes[0]).SerializerType, valueType);
            else if (valueType.IsEnum)
                serializer = EnumSerializerFactory != null ? EnumSerializerFactory(valueType) : new EnumSerializer(valueType);
            else if (valueType.IsPrimitive || valueType == typeof(string) || valueType == typeof(decimal) || valueType == typeof(DateTime))
                serializer = new PrimitiveSerializer(valueType);
            else if (typeof(IDictionary).IsAssignableFrom(valueType))
                serializer = new DictionarySerializer(valueType);
            else if (valueType.IsArray || typeof(IEnumerable).IsAssignableFrom(valueType))
                serializer = new ArraySerializer(valueType);
            else
                serializer = new ObjectSerializer(this, valueType);

            _serializers[valueType] = serializer;
            return serializer;
        }

        private TypeSerializer CreateCustomSerializer(Type serializerType, Type valueType)
        {
            if (serializerType.GetConstructor(new[] { typeof(Type) }) != null)
                return (TypeSerializer)Activator.CreateInstance(serializerType, valueType);
            if (serializerType.GetConstructor(new[] { typeof(SerializationContext), typeof(Type) }) != null)
                return (TypeSerializer)Activator.CreateInstance(serializerType, this, valueType);
            return (TypeSerializer)Activator.CreateInstance(serializerType);
        }
    }
}
