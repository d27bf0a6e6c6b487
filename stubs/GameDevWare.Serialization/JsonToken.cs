// Stand-in for GameDevWare.Serialization (not the real package): the tokens a reader steps through.
namespace GameDevWare.Serialization
{
    public enum JsonToken
    {
        None = 0,
        StartArray,
        EndArray,
        StartObject,
        EndObject,
        Member,
        Number,
        StringLiteral,
        DateTime,
        Null,
        Boolean,
        EndOfStream
    }
}
