/*
 * The constructor reflects once over T's fields and non-indexed properties that carry
 * ExtendedDataMemberAttribute. It wraps each one in an ExtendedDataMemberSerializer keyed by its
 * stored name. Deserialize creates a T and sends each JSON member to its serializer by name.
 * Serialize writes every registered member. ToType lets the setters accept a value read as another
 * type. Subclasses can add members or change the binding flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GameDevWare.Serialization;

/// <summary>
/// Writes a save item as an object of its ExtendedDataMember members under their stored names;
/// unknown names are skipped on reading and missing ones keep the value the constructor gave.
/// </summary>
public class ExtendedSaveItemSerializer<T> : TypeSerializer
{
    /// <summary>
    /// The key is the stored name. Fields are registered before properties, so a property whose
    /// name matches a field's replaces it.
    /// </summary>
    private readonly Dictionary<string, DataMemberSerializer<T>> _members = new Dictionary<string, DataMemberSerializer<T>>();

    public ExtendedSaveItemSerializer()
    {
        // This virtual call runs before any subclass constructor body, so an override must not
        // depend on the subclass's fields.
        var flags = GetPropertySearchOptions();
        foreach (var field in typeof(T).GetFields(flags))
        {
            var attr = field.GetCustomAttribute<ExtendedDataMemberAttribute>(true);
            if (attr != null)
            {
                AddMember(attr, field.FieldType, x => field.GetValue(x), (x, v) => field.SetValue(x, ToType(v, field.FieldType)));
            }
        }
        foreach (var property in typeof(T).GetProperties(flags))
        {
            var attr = property.GetCustomAttribute<ExtendedDataMemberAttribute>(true);
            // Indexers are skipped, since they cannot be read or written without index arguments.
            if (attr != null && property.GetIndexParameters().Length == 0)
            {
                AddMember(attr, property.PropertyType, x => property.GetValue(x), (x, v) => property.SetValue(x, ToType(v, property.PropertyType)));
            }
        }
    }

    public override Type SerializedType
    {
        get { return typeof(T); }
    }

    protected void AddDataMember(string name, DataMemberSerializer<T> serializer)
    {
        // The indexer assignment means that a repeated name replaces the earlier serializer.
        _members[name] = serializer;
    }

    protected virtual BindingFlags GetPropertySearchOptions()
    {
        return BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    }

    public override object Deserialize(IJsonReader reader)
    {
        // A JSON null gives null without an object being read.
        if (reader.Token == JsonToken.Null)
        {
            return null;
        }
        reader.ReadObjectBegin(false);
        // nonPublic is true, so a private parameterless constructor works. Members missing from
        // the JSON keep the values it sets.
        var item = (T)Activator.CreateInstance(typeof(T), true);
        while (reader.NextToken() && reader.Token != JsonToken.EndObject)
        {
            DataMemberSerializer<T> member;
            if (_members.TryGetValue(reader.ReadMember(), out member))
            {
                member.Deserialize(item, reader);
            }
            else
            {
                // The value of an unknown member is read and discarded to move the reader past it.
                reader.ReadValue(typeof(object), false);
            }
        }
        // The loop also ends when NextToken finds no more input. In that case the object was never
        // closed, so this throws.
        if (reader.Token != JsonToken.EndObject)
        {
            throw JsonSerializationException.UnexpectedToken(reader, JsonToken.EndObject);
        }
        return item;
    }

    public override void Serialize(IJsonWriter writer, object value)
    {
        var item = (T)value;
        writer.WriteObjectBegin(_members.Count);
        foreach (var member in _members)
        {
            member.Value.Serialize(item, member.Key, writer);
        }
        writer.WriteObjectEnd();
    }

    private void AddMember(ExtendedDataMemberAttribute attr, Type memberType, Func<T, object> getter, Action<T, object> setter)
    {
        // attr.type replaces the written type and overrideDeserializeType replaces the read type;
        // each falls back to the one before. For example, a field with attr.type int and no
        // override is both written and read as an int.
        var serializeType = attr.type ?? memberType;
        var deserializeType = attr.overrideDeserializeType ?? serializeType;
        AddDataMember(attr.name, new ExtendedDataMemberSerializer<T>(getter, setter, memberType, serializeType, deserializeType, attr.options));
    }

    // A value read as its stored type (an enum's int, a long for an int) is turned into the member's type.
    private static object ToType(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        // Nullable members unwrap first, so an int? member turns a long 3 into the int 3.
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (target.IsEnum)
        {
            return Enum.ToObject(target, value);
        }
        // The invariant culture makes a string such as "1.5" convert the same way on any device
        // locale.
        return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
    }
}
