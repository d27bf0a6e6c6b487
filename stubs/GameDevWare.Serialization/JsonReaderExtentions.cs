// Stand-in for GameDevWare.Serialization (not the real package): reading helpers over IJsonReader.
using System;

namespace GameDevWare.Serialization
{
    public static class JsonReaderExtentions
    {
        // Reads a value of the given type at the current token; with advance, steps past it.
        public static object ReadValue(this IJsonReader reader, Type valueType, bool advance = true)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            object value = null;
            if (reader.Token != JsonToken.Null)
                value = reader.Context.GetSerializerForType(valueType).Deserialize(reader);
            if (advance) reader.NextToken();
            return value;
        }

        public static void ReadObjectBegin(this IJsonReader reader, bool advance = true)
        {
            Expect(reader, JsonToken.StartObject, advance);
        }

        public static void ReadObjectEnd(this IJsonReader reader, bool advance = true)
        {
            Expect(reader, JsonToken.EndObject, advance);
        }

        public static void ReadArrayBegin(this IJsonReader reader, bool advance = true)
        {
            Expect(reader, JsonToken.StartArray, advance);
        }

        public static string ReadMember(this IJsonReader reader, bool advance = true)
        {
            var name = (string)reader.RawValue;
            Expect(reader, JsonToken.Member, advance);
            return name;
        }

        public static int ReadInt32(this IJsonReader reader, bool advance = true)
        {
            if (reader.Token != JsonToken.Number && reader.Token != JsonToken.StringLiteral)
                throw JsonSerializationException.UnexpectedToken(reader, JsonToken.Number, JsonToken.StringLiteral);
            var value = reader.Value.AsInt32;
            if (advance) reader.NextToken();
            return value;
        }

        public static string ReadString(this IJsonReader reader, bool advance = true)
        {
            var value = reader.Token == JsonToken.Null ? null : reader.Value.AsString;
            if (advance) reader.NextToken();
            return value;
        }

        private static void Expect(IJsonReader reader, JsonToken token, bool advance)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            if (reader.Token != token) throw JsonSerializationException.UnexpectedToken(reader, token);
            if (advance) reader.NextToken();
        }
    }
}
