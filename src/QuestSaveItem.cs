using Assets.Scripts.Quests;
using GameDevWare.Serialization;

/// <summary>
/// Saved state of one quest; status and times are written by QuestSaveItemSerializer.
/// </summary>
[TypeSerializer(typeof(QuestSaveItemSerializer))]
public class QuestSaveItem
{
    [ExtendedDataMember("id")]
    public string Id;

    [ExtendedDataMember("tb", null, DataMemberSerializationOptions.ZeroValue)]
    public string TimedBuilding;

    public Quest.State Status;
    public int EndTime;
    public int DurationTotal;
}
