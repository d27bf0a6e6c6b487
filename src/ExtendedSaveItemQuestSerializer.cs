/*
 * Registers extra save fields for quest items and quest pack items on top of the base save-item
 * serializer.
 */
using Assets.Scripts.Quests;

public class QuestSaveItemSerializer : ExtendedSaveItemSerializer<QuestSaveItem>
{
    public QuestSaveItemSerializer()
    {
        // The state enum is stored as its int value and cast back to Quest.State on load.
        AddDataMember("status", new EnumExtDataMemberSerializer<QuestSaveItem>(x => (int) x.Status, (x, y) => x.Status = (Quest.State) y, typeof(Quest.State)));
		AddDataMember("endtime", new IntExtDataMemberSerializer<QuestSaveItem>(x => x.EndTime, (x, y) => x.EndTime = (int)y));
		AddDataMember("durationtotal", new IntExtDataMemberSerializer<QuestSaveItem>(x => x.DurationTotal, (x, y) => x.DurationTotal = (int)y));
	}
}

public class QuestSavePackItemSerializer : ExtendedSaveItemSerializer<QuestPackSaveItem>
{
    public QuestSavePackItemSerializer()
    {
		// The flag and the day index are saved under the keys current and currentday.
		AddDataMember("current", new BoolExtDataMemberSerializer<QuestPackSaveItem>(x => x.Current, (x, y) => x.Current = (bool)y));
		AddDataMember("currentday", new IntExtDataMemberSerializer<QuestPackSaveItem>(x => x.CurrentDay, (x, y) => x.CurrentDay = (int)y));
	}
}
