using GameDevWare.Serialization;
using System;

/// <summary>
/// DataMemberSerializer who support int
/// </summary>
public class IntExtDataMemberSerializer<T> : DataMemberSerializer<T>
{
    /// <summary>
    /// Typed getter; the base getter stays null, so base WriteValue must not be reached.
    /// </summary>
    private Func<T, int> _intGetter;

    public IntExtDataMemberSerializer(Func<T, int> getter, Action<T, object> setter)
        : base(null, setter, typeof(int))
    {
        this._intGetter = getter;
    }

    /// <summary>
    /// data member value(zero by default)
    /// </summary>
    /// <param name="obj">object for serialization</param>
    public override bool IgnoreSerialization(T obj)
    {
        // Zero is omitted, so a missing member must read as zero.
        return _intGetter(obj) == 0;
    }

    /// <summary>
    /// Write member of object
    /// </summary>
    /// <param name="obj">object for seriealization</param>
    /// <param name="writer">object writer</param>
    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        var value = _intGetter(obj);
        writer.WriteNumber(value);
    }
}
