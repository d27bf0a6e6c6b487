/// <summary>
/// The graphics resolution of the asset bundles a device loads.
/// </summary>
public enum AssetBundlesVariant
{
    GraphicsSD,
    GraphicsHD
}
