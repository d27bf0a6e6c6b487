/// <summary>
/// Time constants of the invitation rewards.
/// </summary>
public static class QuavitoSettings
{
    public const int SECONDS_PER_DAY = 86400;
}
