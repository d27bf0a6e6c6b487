// Stand-in for GameDevWare.Serialization (not the real package): a read or write that fails.
using System;
using System.Runtime.Serialization;

namespace GameDevWare.Serialization
{
    public class JsonSerializationException : SerializationException
    {
        public JsonSerializationException(string message) : base(message)
        {
        }

        public static JsonSerializationException UnexpectedToken(IJsonReader reader, params JsonToken[] expected)
        {
            return new JsonSerializationException(string.Format("Unexpected token '{0}', expected '{1}'.",
                reader.Token, string.Join("', '", expected)));
        }
    }
}
