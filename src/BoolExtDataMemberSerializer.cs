using GameDevWare.Serialization;
using System;

/// <summary>
/// DataMemberSerializer who support bool
/// </summary>
public class BoolExtDataMemberSerializer<T> : DataMemberSerializer<T>
{
    /// <summary>
    /// Takes a typed getter so the value is read without boxing; the base getter stays null.
    /// </summary>
    private Func<T, bool> _boolGetter;

    public BoolExtDataMemberSerializer(Func<T, bool> getter, Action<T, object> setter)
        : base(null, setter, typeof(bool))
    {
        this._boolGetter = getter;
    }

    /// <summary>
    /// data member value(false by default)
    /// </summary>
    /// <param name="obj">object for serialization</param>
    public override bool IgnoreSerialization(T obj)
    {
        // False is omitted, so a reader must treat a missing member as false.
        return _boolGetter(obj) == false;
    }

    /// <summary>
    /// Write member of object
    /// </summary>
    /// <param name="obj">object for seriealization</param>
    /// <param name="writer">object writer</param>
    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        var value = _boolGetter(obj);
        writer.WriteBoolean(value);
    }
}
