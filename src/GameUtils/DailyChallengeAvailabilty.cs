namespace GameUtils
{
    /// <summary>
    /// Whether a daily challenge can be played, or the first reason it cannot.
    /// </summary>
    public enum DailyChallengeAvailabilty
    {
        Available,
        InsufficientM3Level,
        QuestConditionNotFulfilled,
        BuildingAvailable,
        Expired,
        Completed,
        RewardNotAvailable
    }
}
