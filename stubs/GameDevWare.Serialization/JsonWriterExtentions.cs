// Stand-in for GameDevWare.Serialization (not the real package): writing helpers over IJsonWriter.
using System;

namespace GameDevWare.Serialization
{
    public static class JsonWriterExtentions
    {
        public static void WriteNumber(this IJsonWriter writer, int number) { writer.Write(number); }
        public static void WriteNumber(this IJsonWriter writer, long number) { writer.Write(number); }
        public static void WriteNumber(this IJsonWriter writer, float number) { writer.Write(number); }
        public static void WriteNumber(this IJsonWriter writer, double number) { writer.Write(number); }
        public static void WriteBoolean(this IJsonWriter writer, bool value) { writer.Write(value); }
        public static void WriteString(this IJsonWriter writer, string value) { writer.Write(value); }

        // Writes a value with the serializer of its actual type; null as JSON null.
        public static void WriteValue(this IJsonWriter writer, object value, Type valueType)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.Context.GetSerializerForType(value.GetType()).Serialize(writer, value);
        }
    }
}
