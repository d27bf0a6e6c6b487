/// <summary>
/// Ad availability: available, not available, or waiting.
/// </summary>
public enum AdAvailabilityType
{
    Available,
    NotAvailable,
    Waiting
}
