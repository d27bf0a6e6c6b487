/*
 * Writes a float member as a JSON number and leaves it out when it equals 0; the getter must
 * return a boxed float.
 */
using System;
using GameDevWare.Serialization;

public class FloatDataMemberSerializer<T> : DataMemberSerializer<T>
{
    public FloatDataMemberSerializer(Func<T, object> getter, Action<T, object> setter)
        : base(getter, setter, typeof(float))
    { }

    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        writer.WriteNumber((float)this._getter(obj));
    }
    
    public override bool IgnoreSerialization(T obj)
    {
        return (float)_getter(obj) == 0;
    }
}
