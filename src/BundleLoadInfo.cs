/*
 * Editor-created asset describing one bundle: its name, build flags, category and the location
 * indexes it belongs to. GetLoadType turns the current location index into load, preload or
 * unload.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BundleLoadInfo", menuName = "Scriptable Objects/Bundles/BundleLoadInfo")]
public class BundleLoadInfo : ScriptableObject
{
    public enum BundleType
    {
        Location,
        Dialogue,
        Common,
        Fonts
    }

    public enum LoadType
    {
        Load,
        Unload,
        Preload
    }

    [SerializeField]
    private string _bundleName;

    [SerializeField]
    private bool _useVariants;

    [SerializeField]
    private bool _copyToStreamingAssets;

    [SerializeField]
    private BundleType _bundleType;

    [SerializeField]
    private bool _useCompressionVariants;

    [SerializeField]
    private List<int> _locationIndexes;

    public string BundleName => _bundleName;

    public bool ShouldUseVariants => _useVariants;

    public bool ShouldCopyToStreamingAssets => _copyToStreamingAssets;
    public bool ShouldUseCompressionVariants => _useCompressionVariants;

    public BundleType GetBundleType()
    {
        return _bundleType;
    }

    public LoadType GetLoadType(LoadConditions conditions)
    {
        // Load is tested first, so a list holding both the current and next index gives Load.
        // Example with indexes [2, 3]: current 1 gives Preload, 2 or 3 gives Load, 4 gives Unload.
        if (_locationIndexes.Contains(conditions.locationIndex))
        {
            return LoadType.Load;
        }
        if (_locationIndexes.Contains(conditions.locationIndex + 1))
        {
            return LoadType.Preload;
        }
        return LoadType.Unload;
    }

    public class LoadConditions
    {
        public BundleType bundleType;

        public int locationIndex;
    }
}
