/*
 * Uses the base type-driven write but leaves the member out whenever the getter returns null.
 */
using System;

public class ObjectDataMemberSerializer<T> : DataMemberSerializer<T> where T : class
{
    public ObjectDataMemberSerializer(Func<T, object> getter, Action<T, object> setter, Type type)
        : base(getter, setter, type)
    { }


    public override bool IgnoreSerialization(T obj)
    {
        return _getter(obj) == null;
    }
}
