// Stand-in for GameDevWare.Serialization (not the real package): numbers, strings, booleans and DateTime.
using System;
using System.Globalization;

namespace GameDevWare.Serialization.Serializers
{
    /// <summary>
    /// Reads a token as the type given at construction and writes by the value's type code, sending
    /// decimal through double and all other values through long.
    /// </summary>
    public sealed class PrimitiveSerializer : TypeSerializer
    {
        private readonly Type _type;

        public PrimitiveSerializer(Type type)
        {
            _type = type;
        }

        public override Type SerializedType { get { return _type; } }

        public override object Deserialize(IJsonReader reader)
        {
            var raw = reader.RawValue;
            if (reader.Token == JsonToken.Null) return null;
            if (_type == typeof(string)) return reader.Value.AsString;
            if (_type == typeof(DateTime))
                return raw is DateTime ? raw : DateTime.Parse(reader.Value.AsString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (_type == typeof(char)) return reader.Value.AsString[0];
            return Convert.ChangeType(raw, _type, CultureInfo.InvariantCulture);
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: writer.Write((bool)value); break;
                case TypeCode.String:
                case TypeCode.Char: writer.Write(value.ToString()); break;
                case TypeCode.DateTime: writer.Write((DateTime)value); break;
                case TypeCode.Single: writer.Write((float)value); break;
                case TypeCode.Double:
                case TypeCode.Decimal: writer.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture)); break;
                case TypeCode.UInt64: writer.Write((ulong)value); break;
                default: writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
