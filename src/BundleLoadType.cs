/// <summary>
/// Where a bundle loads from: resources or a location.
/// </summary>
public enum BundleLoadType
{
    Resources,
    Location
}
