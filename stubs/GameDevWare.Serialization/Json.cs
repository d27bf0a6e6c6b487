// Stand-in for GameDevWare.Serialization (not the real package): JSON text to and from objects.
using System.Text;

namespace GameDevWare.Serialization
{
    public static class Json
    {
        public static readonly Encoding DefaultEncoding = new UTF8Encoding(false);

        public static string SerializeToString<T>(T value, SerializationContext context)
        {
            var writer = new JsonStringBuilderWriter(new StringBuilder(), context);
            writer.WriteValue(value, typeof(T));
            writer.Flush();
            return writer.ToString();
        }

        public static T Deserialize<T>(string json, SerializationContext context)
        {
            var reader = new JsonStringReader(json, context);
            reader.NextToken();
            return (T)reader.ReadValue(typeof(T), false);
        }
    }
}
