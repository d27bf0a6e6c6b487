/// <summary>
/// Where an asset bundle is loaded from and its version: from the server, or by file name from
/// streaming assets.
/// </summary>
public class BundleParams
{
    public string name;
    public int version;
    public int fullVersion;
    public string fileName;
    public bool isStreamingAssets;
}
