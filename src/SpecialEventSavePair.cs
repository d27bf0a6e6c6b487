using GameDevWare.Serialization;

/// <summary>
/// A number kept in a special event's save entry under its key.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<SpecialEventSavePair>))]
public class SpecialEventSavePair
{
    [ExtendedDataMember("k", typeof(int))]
    public SpecialEventSaveKey KeyCode;

    [ExtendedDataMember("v")]
    public int Value;
}
