/// <summary>
/// Key of a number an event part keeps in its event's save entry.
/// </summary>
public enum SpecialEventSaveKey
{
    None = 0,
    LastLevelGift = 1,
    RewardsTaken = 2
}
