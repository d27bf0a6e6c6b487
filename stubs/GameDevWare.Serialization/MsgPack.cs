// Stand-in for GameDevWare.Serialization (not the real package): MessagePack bytes to and from objects.
using System.IO;

namespace GameDevWare.Serialization
{
    public static class MsgPack
    {
        public static void Serialize<T>(T value, Stream stream, SerializationContext context)
        {
            var writer = new MsgPackWriter(stream, context);
            writer.WriteValue(value, typeof(T));
            writer.Flush();
        }

        public static T Deserialize<T>(Stream stream, SerializationContext context)
        {
            var reader = new MsgPackReader(stream, context);
            reader.NextToken();
            return (T)reader.ReadValue(typeof(T), false);
        }
    }
}
