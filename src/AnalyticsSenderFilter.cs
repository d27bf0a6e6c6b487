/// <summary>
/// Flags naming senders to skip; each value is one bit, None is zero.
/// </summary>
[System.Flags]
public enum AnalyticsSenderFilter
{
    None = 0,
    IgnoreDevToDev = 1,
    IgnoreBackOffice = 2
}
