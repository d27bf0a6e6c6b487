using GameDevWare.Serialization;
using System;

/// <summary>
/// get and set data member of object of type T
/// </summary>
public class DataMemberSerializer<T>
{
    protected Func<T, object> _getter;
    protected Action<T, object> _setter;
    protected Type _serializeType;
    protected Type _deserializeType;
    

    /// <summary>
    /// constructor with getter, setter and type parametr
    /// </summary>
    /// <param name="getter">object of type T as parametr</param>
    /// <param name="setter">object of type T as parametr</param>
    /// <param name="type">data member type</param>
    public DataMemberSerializer(Func<T, object> getter, Action<T, object> setter, Type type)
    {
        _getter = getter;
        _setter = setter;
        _serializeType = type;
        _deserializeType = type;
    }

    /// <summary>
    /// set data member
    /// </summary>
    /// <param name="obj">set for data member of this object</param>
    /// <param name="reader">object reader</param>
    public void Deserialize(T obj, IJsonReader reader)
    {
        if (reader == null) throw new ArgumentNullException("reader");

        // A declared type of object takes the actual type from the current JSON value.
        var exactType = _deserializeType;
        if (exactType == typeof(object))
            exactType = reader.Value.Type;

        object value = null;
        // A JSON null passes null to the setter without calling a type serializer.
        if (reader.Token != JsonToken.Null)
        {
            var serializer = reader.Context.GetSerializerForType(exactType);
            value = serializer.Deserialize(reader);
        }
        _setter(obj, value);
    }

    /// <summary>
    /// Serialize data member by member name
    /// </summary>
    /// <param name="obj">object for serialization</param>
    /// <param name="memberName">name of member</param>
    /// <param name="writer">object writer</param>
    public void Serialize(T obj, string memberName, IJsonWriter writer)
    {
        if (writer == null) throw new ArgumentNullException("writer");
        // Subclasses skip default values here, so the member name is not written either.
        if (IgnoreSerialization(obj)) return;

        writer.WriteMember(memberName);
        WriteValue(obj, writer);
    }

    /// <summary>
    /// Write member of object
    /// </summary>
    /// <param name="obj">object for seriealization</param>
    /// <param name="writer">object writer</param>
    protected virtual void WriteValue(T obj, IJsonWriter writer)
    {
        var value = _getter(obj);
        // Written using the declared deserialize type.
        writer.WriteValue(value, this._deserializeType);
    }

    /// <summary>
    /// if data member is default FALSE
    /// </summary>
    /// <param name="obj">object with seriealization</param>
    public virtual bool IgnoreSerialization(T obj)
    {
        return false;
    }
}
