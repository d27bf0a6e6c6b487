/*
 * Editor-created asset with shared rules for numbered location bundles whose names hold
 * "loc<N>def" or "loc<N>rep". It recognises such names, picks a load type from N and the current
 * location index, and decides which of them are copied to streaming assets when that flag is on.
 */
using System.Text.RegularExpressions;
using UnityEngine;

[CreateAssetMenu(fileName = "GeneralLocationBundleLoadInfo", menuName = "Scriptable Objects/Bundles/GeneralLocationBundleLoadInfo")]
public class GeneralLocationBundleLoadInfo : ScriptableObject
{
    private static readonly Regex _locBundleDefault = new Regex("loc([\\d]*)def");

    private static readonly Regex _locBundleRepaired = new Regex("loc([\\d]*)rep");

    [SerializeField]
    private bool _useVariants;

    [SerializeField]
    private bool _copyToStreamingAssets;

    [SerializeField]
    private bool _useCompressionVariants;

    public bool ShouldUseVariants => _useVariants;

    public bool CopyToStreamingAssets => _copyToStreamingAssets;
    public bool ShouldUseCompressionVariants => _useCompressionVariants;

    public bool IsGeneralLocationBundle(string bundleName)
    {
        if (!_locBundleDefault.IsMatch(bundleName))
        {
            return _locBundleRepaired.IsMatch(bundleName);
        }
        return true;
    }

    /// <summary>
    /// Default bundles of earlier locations unload, repaired bundles of later locations unload
    /// except the next one, which preloads, and anything else loads. With current index 3: loc2def
    /// gives Unload, loc5def gives Load, loc4rep gives Preload, loc6rep gives Unload, loc2rep gives
    /// Load.
    /// </summary>
    public BundleLoadInfo.LoadType GetLoadType(string bundleName, BundleLoadInfo.LoadConditions loadConditions)
    {
        Match match = _locBundleDefault.Match(bundleName);
        if (match.Success)
        {
            int num = int.Parse(match.Groups[1].Value);
            if (num < loadConditions.locationIndex)
            {
                return BundleLoadInfo.LoadType.Unload;
            }
        }
        Match match2 = _locBundleRepaired.Match(bundleName);
        if (match2.Success)
        {
            int num2 = int.Parse(match2.Groups[1].Value);
            if (num2 > loadConditions.locationIndex + 1)
            {
                return BundleLoadInfo.LoadType.Unload;
            }
            if (num2 == loadConditions.locationIndex + 1)
            {
                return BundleLoadInfo.LoadType.Preload;
            }
        }
        return BundleLoadInfo.LoadType.Load;
    }

    /// <summary>
    /// With the flag on, only default bundles and names containing loc1rep are copied; other
    /// repaired bundles are not.
    /// </summary>
    public bool ShouldCopyToStreamingAssets(string bundleName)
    {
        if (!_copyToStreamingAssets)
        {
            return false;
        }
        if (bundleName.Contains("loc1rep"))
        {
            return true;
        }
        if (_locBundleDefault.IsMatch(bundleName))
        {
            return true;
        }
        return false;
    }
}
