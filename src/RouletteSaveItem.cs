using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// One roulette's saved state: spins used and the free spins held, each with the source it came from.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<RouletteSaveItem>))]
public class RouletteSaveItem
{
    [ExtendedDataMember("id")]
    public string Id;

    [ExtendedDataMember("u", null, DataMemberSerializationOptions.ZeroValue)]
    public int SpinsUsed;

    [ExtendedDataMember("fs")]
    public List<int> FreeSpins = new List<int>();
}
