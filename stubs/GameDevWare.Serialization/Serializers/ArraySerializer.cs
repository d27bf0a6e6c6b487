// Stand-in for GameDevWare.Serialization (not the real package): arrays, lists and other collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameDevWare.Serialization.Serializers
{
    public sealed class ArraySerializer : TypeSerializer
    {
        private readonly Type _type;
        private readonly Type _elementType;

        public ArraySerializer(Type type)
        {
            _type = type;
            var enumerable = type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            _elementType = type.IsArray ? type.GetElementType() : enumerable != null ? enumerable.GetGenericArguments()[0] : typeof(object);
        }

        public override Type SerializedType { get { return _type; } }

        public override object Deserialize(IJsonReader reader)
        {
            if (reader.Token == JsonToken.Null) return null;
            reader.ReadArrayBegin(false);
            var items = new List<object>();
            while (reader.NextToken() && reader.Token != JsonToken.EndArray)
                items.Add(reader.ReadValue(_elementType, false));
            if (reader.Token != JsonToken.EndArray) throw JsonSerializationException.UnexpectedToken(reader, JsonToken.EndArray);

            if (_type.IsArray)
            {
                var array = Array.CreateInstance(_elementType, items.Count);
                for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var collectionType = _type.IsInterface ? typeof(List<>).MakeGenericType(_elementType) : _type;
            var collection = Activator.CreateInstance(collectionType);
            var add = collectionType.GetMethod("Add", new[] { _elementType });
            foreach (var item in items)
            {
                if (add != null) add.Invoke(collection, new[] { item });
                else ((IList)collection).Add(item);
            }
            return collection;
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            var items = ((IEnumerable)value).Cast<object>().ToList();
            writer.WriteArrayBegin(items.Count);
            foreach (var item in items) writer.WriteValue(item, _elementType);
            writer.WriteArrayEnd();
        }
    }
}
