/// <summary>
/// Which compressed build of the asset bundles to load; a value above None is appended to bundle
/// names as "^value".
/// </summary>
public enum AssetBundlesCompressionVariant
{
    None = 0
}
