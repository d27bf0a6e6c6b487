/*
 * Member serializer driven by DataMemberSerializationOptions. IgnoreSerialization lets the base
 * Serialize skip a member that is marked Ignore or, under ZeroValue, holds its type's zero or
 * empty value. WriteValue converts the property value to the serialize type when the two types
 * differ.
 */
using GameDevWare.Serialization;
using System;

/// <summary>
/// Serializer of additional data member
/// </summary>
public class ExtendedDataMemberSerializer<T> : DataMemberSerializer<T>
{
    private DataMemberSerializationOptions _options;
    private Type _propertyType;
    private TypeCode _typeCode;

    public ExtendedDataMemberSerializer(Func<T, object> getter, 
                                        Action<T, object> setter, 
                                        Type propertyType, 
                                        Type serializeType, 
                                        Type deserializeType, 
                                        DataMemberSerializationOptions options)
        : base(getter, setter, serializeType)
    {
        this._propertyType = propertyType;
        this._options = options;
        // The zero check keys off the serialize type, not the property type, so the getter's boxed
        // value must unbox as that type.
        this._typeCode = Type.GetTypeCode(serializeType);
        this._deserializeType = deserializeType;
    }

    /// <summary>
    /// checking data member with options
    /// </summary>
    /// <param name="obj"></param>
    public override bool IgnoreSerialization(T obj)
    {
        // Ignore is checked first, so it wins even when ZeroValue is also set.
        if ((_options & DataMemberSerializationOptions.Ignore) != 0) return true;

        if ((_options & DataMemberSerializationOptions.ZeroValue) != 0)
        {
            switch (_typeCode)
            {
                case TypeCode.Int32:
                    return ((int)_getter(obj)) == 0;
                case TypeCode.Int64:
                    return ((long)_getter(obj)) == 0;
                case TypeCode.Single:
                    return ((float)_getter(obj)) == 0;
                case TypeCode.String:
                    return string.IsNullOrEmpty((string)_getter(obj));
                case TypeCode.Boolean:
                    return (bool)_getter(obj) == false;
                default:
                    // Other type codes, such as Double, fall back to a null check, so a boxed
                    // value type is never skipped here.
                    return _getter(obj) == null;
            }
        }
        return false;
    }

    /// <summary>
    /// Write member of object
    /// </summary>
    /// <param name="obj">object for seriealization</param>
    /// <param name="writer">object writer</param>
    protected override void WriteValue(T obj, IJsonWriter writer)
    {
        if (this._propertyType != this._serializeType)
        {
            var value = this._getter(obj);
            // For example, an enum property with serialize type int is written as its integer
            // value through Convert.ChangeType.
            writer.WriteValue(Convert.ChangeType(value, this._serializeType), this._serializeType);
        }
        else
            base.WriteValue(obj, writer);
    }
}
