using System;

/// <summary>Which mechanics bundle version a game version can play.</summary>
[Serializable]
public class MechanicBundleVersionConnect
{
    public string gameVersion;
    public int bundleVersion;
}
