// Stand-in for GameDevWare.Serialization (not the real package): an enum written by its name.
using System;

namespace GameDevWare.Serialization.Serializers
{
    public class EnumSerializer : TypeSerializer
    {
        private readonly Type _enumType;

        public EnumSerializer(Type enumType)
        {
            _enumType = enumType;
        }

        public override Type SerializedType { get { return _enumType; } }

        // Reads a name or a number.
        public override object Deserialize(IJsonReader reader)
        {
            if (reader.Token == JsonToken.StringLiteral) return Enum.Parse(_enumType, (string)reader.RawValue, true);
            return Enum.ToObject(_enumType, reader.Value.AsInt64);
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            writer.Write(value.ToString());
        }
    }
}
