// Stand-in for GameDevWare.Serialization (not the real package): an enum written as its number.
using System;
using System.Globalization;

namespace GameDevWare.Serialization.Serializers
{
    public class EnumNumberSerializer : EnumSerializer
    {
        public EnumNumberSerializer(Type enumType) : base(enumType)
        {
        }

        public override void Serialize(IJsonWriter writer, object value)
        {
            writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
    }
}
