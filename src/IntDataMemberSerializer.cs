/*
 * Writes an int member as a JSON number and leaves it out when it equals 0; the getter must return
 * a boxed int.
 */
using System;
using GameDevWare.Serialization;

public class IntDataMemberSerializer<T> : DataMemberSerializer<T>
{
    public IntDataMemberSerializer(Func<T, object> getter, Action<T, object> setter)
        : base(getter, setter, typeof(int))
    { }

    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        writer.WriteNumber((int)this._getter(obj));
    }
    
    public override bool IgnoreSerialization(T obj)
    {
        return (int)_getter(obj) == 0;
    }
}
