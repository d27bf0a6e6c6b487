// Stand-in for GameDevWare.Serialization (not the real package): a token reader over JSON or MessagePack.
namespace GameDevWare.Serialization
{
    public interface IJsonReader
    {
        SerializationContext Context { get; }
        JsonToken Token { get; }
        object RawValue { get; }
        IValueInfo Value { get; }

        bool NextToken();
        bool IsEndOfStream();
    }
}
