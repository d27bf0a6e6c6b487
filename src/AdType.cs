/// <summary>
/// Kinds of ad; only rewarded video is defined.
/// </summary>
public enum AdType
{
    RewardedVideo
}
