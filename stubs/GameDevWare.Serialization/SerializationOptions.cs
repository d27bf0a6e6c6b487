// Stand-in for GameDevWare.Serialization (not the real package): serialization flags.
using System;

namespace GameDevWare.Serialization
{
    [Flags]
    public enum SerializationOptions
    {
        None = 0,
        SuppressTypeInformation = 1,
        SuppressDiagnostics = 2,
        SerializeDataMemberAttribute = 4
    }
}
