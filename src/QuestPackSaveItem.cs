using GameDevWare.Serialization;

/// <summary>
/// Saved state of a quest pack: whether it is the current one and its current day.
/// </summary>
[TypeSerializer(typeof(QuestSavePackItemSerializer))]
public class QuestPackSaveItem
{
    public bool Current;
    public int CurrentDay;
}
