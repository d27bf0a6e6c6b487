// Stand-in for GameDevWare.Serialization (not the real package): a token writer to JSON or MessagePack.
using System;

namespace GameDevWare.Serialization
{
    public interface IJsonWriter
    {
        SerializationContext Context { get; }

        void Write(string value);
        void Write(long number);
        void Write(ulong number);
        void Write(float number);
        void Write(double number);
        void Write(bool value);
        void Write(DateTime value);
        void WriteMember(string memberName);
        void WriteObjectBegin(int numberOfMembers);
        void WriteObjectEnd();
        void WriteArrayBegin(int numberOfMembers);
        void WriteArrayEnd();
        void WriteNull();
        void Flush();
    }
}
