/// <summary>
/// Where a shop element stands: unlocked, its unlock condition met, or locked by its condition.
/// </summary>
public enum Status
{
    Unlocked,
    ConditionMet,
    LockedByCondition
}
