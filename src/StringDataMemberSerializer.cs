/*
 * Writes a string member as a JSON string and leaves it out when it is null or empty, so an empty
 * string is never written.
 */
using System;
using GameDevWare.Serialization;

public class StringDataMemberSerializer<T> : DataMemberSerializer<T>
{
    public StringDataMemberSerializer(Func<T, object> getter, Action<T, object> setter)
        : base(getter, setter, typeof(string))
    { }

    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        writer.WriteString((string)this._getter(obj));
    }
    
    public override bool IgnoreSerialization(T obj)
    {
        return string.IsNullOrEmpty((string)_getter(obj));
    }
}
