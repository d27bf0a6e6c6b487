/// <summary>
/// Enum with a single member, None, whose value is zero.
/// </summary>
public enum FUELocations
{
    None
}
