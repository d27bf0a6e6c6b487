/// <summary>
/// Whether an ad can be shown at a location now, is waiting for its cap window to pass, or is off.
/// </summary>
public struct AdAvailabilityResult
{
    public AdAvailabilityType type;
}
