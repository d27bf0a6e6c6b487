/// <summary>
/// Outcome of a reward request.
/// </summary>
public enum PNGetRewardResult
{
    Success,
    TokenIsEmpty,
    RewardNotFound,
    ConnectionError
}
