/// <summary>
/// Where the rate-the-app request was opened from.
/// </summary>
public enum RateUsLocation
{
    FromSettings,
    FromLevelFinished
}
