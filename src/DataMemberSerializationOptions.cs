using System;

/// <summary>
/// How a member marked with ExtendedDataMember is written. ZeroValue (SkipIfDefault) omits a default
/// value and Ignore never writes the member; the other flags write it always.
/// </summary>
[Flags]
public enum DataMemberSerializationOptions
{
    Default = 0,
    Ignore = 1,
    ZeroValue = 2,
    SkipIfDefault = ZeroValue,
    Required = 4,
    WriteRequired = 8,
    OptOut = 16,
    Compact = 32
}
