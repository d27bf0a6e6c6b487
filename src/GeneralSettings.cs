/*
 * Build-wide flags and values read from a ScriptableObject asset. The server URL and major bundle
 * version are not stored here: each read loads the EnvironmentSettings asset named after the
 * selected environment value.
 */
using UnityEngine;

/// <summary>
/// Build-wide switches. The server address and major bundle version come from the
/// EnvironmentSettings of the chosen environment (Resources/Environments/{environment}).
/// </summary>
[CreateAssetMenu(fileName = "GeneralSettings", menuName = "Scriptable Objects/General Settings")]
public class GeneralSettings : ScriptableObject
{
    public enum Environment
    {
        Development,
        Staging,
        Production
    }

    public Environment environment;
    public bool DebugMode;
    public bool CheatMode;
    public int buildNumber;
    public bool disableBundles;
    public bool disableAudio;
    public bool disableGardenSceneFUE;
    public bool m3ForceFinishDC;
    public bool oldSpriteLoadingMode;
    public bool dontEncryptLocalSaves;
    public string keyChainKey;
    public AssetBundlesCompressionVariant compressionVariant;

    public int MajorBundleVersionInt
    {
        // Goes through GetEnvironmentSettings on every read, so it depends on that asset existing
        // for the selected environment.
        get { return GetEnvironmentSettings().majorBundleVersion; }
    }

    public string GetBaseURL()
    {
        return GetEnvironmentSettings().serverUrl;
    }

    public int GetBuildNumber()
    {
        return buildNumber;
    }

    private EnvironmentSettings GetEnvironmentSettings()
    {
        // The path is built from the enum's name, such as "Environments/Staging". The result is
        // not cached, so each caller triggers a Resources.Load.
        return Resources.Load<EnvironmentSettings>("Environments/" + environment);
    }
}
