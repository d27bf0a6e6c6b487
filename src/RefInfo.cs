using System;

/// <summary>
/// Where a UI asset comes from: a bundle and the asset's name in it, or, with no bundle, an asset
/// reference in Resources.
/// </summary>
[Serializable]
public class RefInfo
{
    public string bundleName;
    public string assetName;
}
