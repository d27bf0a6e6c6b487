/*
 * Serializes a bool member as a JSON boolean and leaves the member out entirely when it is false,
 * through the base Serialize skip check.
 */
using System;
using GameDevWare.Serialization;

public class BoolDataMemberSerializer<T> : DataMemberSerializer<T>
{
    public BoolDataMemberSerializer(Func<T, object> getter, Action<T, object> setter)
        : base(getter, setter, typeof(bool))
    { }

    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        writer.WriteBoolean((bool)this._getter(obj));
    }
    
    public override bool IgnoreSerialization(T obj)
    {
        return !(bool) _getter(obj);
    }
}
