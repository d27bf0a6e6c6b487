using System;

/// <summary>
/// data member serializer for extended enum
/// </summary>
public class EnumExtDataMemberSerializer<T> : IntExtDataMemberSerializer<T>
{
    /// <summary>
    /// Writes as int; deserializeType lets reading go into the enum type and defaults to int.
    /// </summary>
    public EnumExtDataMemberSerializer(Func<T, int> getter, Action<T, object> setter, Type deserializeType = null)
        : base(getter, setter)
    {
        this._deserializeType = deserializeType ?? typeof(int);
    }
}
