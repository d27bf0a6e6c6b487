// Stand-in for GameDevWare.Serialization (not the real package): a dictionary as an object of its keys.
using System;
using System.Collections;
using System.Globalization;

namespace GameDevWare.Serialization.Serializers
{
    public sealed class DictionarySerializer : TypeSerializer
    {
        private readonly Type _type;
        private readonly Type _keyType = typeof(string);
        private readonly Type _valueType = typeof(object);

        public DictionarySerializer(Type type)
        {
            _type = type;
            foreach (var i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IDictionary<,>))
                {
                    _keyType = i.GetGenericArguments()[0];
                    _valueType = i.GetGenericArguments()[1];
                }
            }
        }

        public override Type SerializedType { get { return _type; } }

        public override object Deserialize(IJsonReader reader)
        {
            if (reader.Token == JsonToken.Null) return null;
            reader.ReadObjectBegin(false);
            var dictionary = (IDictionary)Activator.CreateInstance(_type.IsInterface
                ? typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(_keyType, _valueType)
                : _type);
            while (reader.NextToken() && reader.Token != JsonToken.EndObject)
            {
                var name = reader.ReadMember();
                var key = _keyType == typeof(string) ? name
                    : _keyType.IsEnum ? Enum.Parse(_keyType, name, true)
                    : Convert.ChangeType(name, _keyType, CultureInfo.InvariantCulture);
                dictionary[key] = reader.ReadValue(_valueType, false);
            }
            if (reader.Token != JsonToken.EndObject) throw JsonSerializationException.UnexpectedToken(reader, JsonToken.EndObject);
            return dictionary;
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            var dictionary = (IDictionary)value;
            writer.WriteObjectBegin(dictionary.Count);
            foreach (DictionaryEntry entry in dictionary)
            {
                writer.WriteMember(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                writer.WriteValue(entry.Value, _valueType);
            }
            writer.WriteObjectEnd();
        }
    }
}
