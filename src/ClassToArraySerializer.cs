/*
 * JSON serializer for T that maps marked properties to array positions. The property list is built
 * when the serializer is created and is shared by both directions. Serialize writes each value in
 * that order, and Deserialize fills a new T from the array in the same order.
 */
using System;
using System.Linq;
using System.Reflection;
using GameDevWare.Serialization;

/// <summary>
/// Writes an object as a JSON array of its [SerializeArrayIndex] properties, each at its index.
/// </summary>
public class ClassToArraySerializer<T> : TypeSerializer where T : new()
{
    /// <summary>
    /// Positions follow the sort by attribute index, not the index value itself: indices 0, 2 and 5
    /// land at array positions 0, 1 and 2.
    /// </summary>
    private readonly PropertyInfo[] _properties = typeof(T).GetProperties()
        .Where(x => x.GetCustomAttribute<SerializeArrayIndexAttribute>() != null)
        .OrderBy(x => x.GetCustomAttribute<SerializeArrayIndexAttribute>().index)
        .ToArray();

    public override Type SerializedType
    {
        get { return typeof(T); }
    }

    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.Null)
            return null;
        var item = new T();
        reader.ReadArrayBegin(false);
        for (int i = 0; reader.NextToken() && reader.Token != JsonToken.EndArray; i++)
        {
            // Elements past the known properties are read as plain objects and dropped; missing
            // trailing elements leave the values new T() set.
            var value = reader.ReadValue(i < _properties.Length ? _properties[i].PropertyType : typeof(object), false);
            if (i < _properties.Length)
                _properties[i].SetValue(item, value);
        }
        return item;
    }

    public override void Serialize(IJsonWriter writer, object value)
    {
        writer.WriteArrayBegin(_properties.Length);
        foreach (var property in _properties)
        {
            writer.WriteValue(property.GetValue(value), property.PropertyType);
        }
        writer.WriteArrayEnd();
    }
}
