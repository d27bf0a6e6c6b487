using GameDevWare.Serialization;

/// <summary>
/// Save block of the level feedback request: when it was last shown and the seed that picks levels.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<UserFeedbackBlock>))]
public class UserFeedbackBlock
{
    [ExtendedDataMember("t", null, DataMemberSerializationOptions.ZeroValue)]
    public int lastLevelFeedbackTime;

    [ExtendedDataMember("s", null, DataMemberSerializationOptions.ZeroValue)]
    public int levelSeed;
}
