// Stand-in for GameDevWare.Serialization (not the real package): an object as its public fields and
// properties, or only its [DataMember] members where it has any; an untyped value as dictionaries and lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace GameDevWare.Serialization.Serializers
{
    /// <summary>
    /// Builds a name-to-member map once in the constructor, leaving out readonly fields and names
    /// containing '&lt;'. Deserialize creates the instance even through a non-public constructor.
    /// It then looks up each member name it reads in the map: an unknown name is read as an untyped
    /// value and dropped. Serialize writes every mapped member in the map's order, typed by the
    /// member's declared type.
    /// </summary>
    public class ObjectSerializer : TypeSerializer
    {
        private readonly Type _type;
        private readonly Dictionary<string, MemberInfo> _members = new Dictionary<string, MemberInfo>();

        public ObjectSerializer(SerializationContext context, Type type)
        {
            _type = type;
            var candidates = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.Name.Contains('<')).Cast<MemberInfo>()
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                .ToList();
            var dataMembers = candidates.Where(m => m.IsDefined(typeof(DataMemberAttribute), true)).ToList();
            if (dataMembers.Count > 0)
            {
                foreach (var m in dataMembers)
                    _members[m.GetCustomAttribute<DataMemberAttribute>(true).Name ?? m.Name] = m;
            }
            else
            {
                foreach (var m in candidates.Where(IsPublic)) _members[m.Name] = m;
            }
        }

        public override Type SerializedType { get { return _type; } }

        public override object Deserialize(IJsonReader reader)
        {
            if (_type == typeof(object)) return ReadUntyped(reader);
            if (reader.Token == JsonToken.Null) return null;
            reader.ReadObjectBegin(false);
            var instance = Activator.CreateInstance(_type, true);
            while (reader.NextToken() && reader.Token != JsonToken.EndObject)
            {
                MemberInfo member;
                _members.TryGetValue(reader.ReadMember(), out member);
                var value = reader.ReadValue(member != null ? ValueType(member) : typeof(object), false);
                if (member is FieldInfo field) field.SetValue(instance, value);
                else if (member is PropertyInfo property) property.SetValue(instance, value);
            }
            if (reader.Token != JsonToken.EndObject) throw JsonSerializationException.UnexpectedToken(reader, JsonToken.EndObject);
            return instance;
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            writer.WriteObjectBegin(_members.Count);
            foreach (var kv in _members)
            {
                writer.WriteMember(kv.Key);
                var member = kv.Value;
                writer.WriteValue(member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member).GetValue(value), ValueType(member));
            }
            writer.WriteObjectEnd();
        }

        private static object ReadUntyped(IJsonReader reader)
        {
            switch (reader.Token)
            {
                case JsonToken.StartObject:
                    var dictionary = new Dictionary<string, object>();
                    while (reader.NextToken() && reader.Token != JsonToken.EndObject)
                    {
                        var name = reader.ReadMember();
                        dictionary[name] = ReadUntyped(reader);
                    }
                    return dictionary;
                case JsonToken.StartArray:
                    var list = new List<object>();
                    while (reader.NextToken() && reader.Token != JsonToken.EndArray) list.Add(ReadUntyped(reader));
                    return list;
                default:
                    return reader.RawValue;
            }
        }

        private static Type ValueType(MemberInfo member)
        {
            return member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        }

        private static bool IsPublic(MemberInfo member)
        {
            return member is FieldInfo f ? f.IsPublic : ((PropertyInfo)member).GetGetMethod() != null && ((PropertyInfo)member).GetSetMethod() != null;
        }
    }
}
