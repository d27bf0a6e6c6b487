/*
 * Writes a long member as a JSON number and leaves it out when it equals 0; the getter must return
 * a boxed long.
 */
using System;
using GameDevWare.Serialization;

public class LongDataMemberSerializer<T> : DataMemberSerializer<T>
{
    public LongDataMemberSerializer(Func<T, object> getter, Action<T, object> setter)
        : base(getter, setter, typeof(long))
    { }

    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        writer.WriteNumber((long)this._getter(obj));
    }
    
    public override bool IgnoreSerialization(T obj)
    {
        return (long)_getter(obj) == 0;
    }
}
