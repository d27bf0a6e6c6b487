/*
 * Answers per-bundle loading questions from an inspector-edited table. Each query strips the
 * variant suffix and looks for an exact BundleName match in _settings. When there is no match, it
 * falls back to the general location info. Also builds names with quality and compression variant
 * suffixes, and maps old chapter names to location indices.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "BundlesLoadSettings", menuName = "Scriptable Objects/Bundles/BundlesLoadSettings")]
public class BundlesLoadSettings : ScriptableObject
{
    [SerializeField]
    GeneralLocationBundleLoadInfo _generalLoadInfo;

    [SerializeField]
    BundleLoadInfo[] _settings;

    [Header("Old chapters")]
    [SerializeField]
    string[] _oldChapters;


    /// <summary>
    /// Linear, case-sensitive search in which the first match wins among duplicates. Null means no
    /// entry, and callers then use the general info.
    /// </summary>
    private BundleLoadInfo GetLoadInfoByName(string bundleName)
    {
        for (int i = 0; i < _settings.Length; i++)
        {
            if (bundleName.Equals(_settings[i].BundleName))
            {
                return _settings[i];
            }
        }

        return null;
    }


    /// <summary>
    /// Consults only the general info, never the per-bundle table.
    /// </summary>
    public bool IsGeneralLocationBundle(string bundleName)
    {
        return _generalLoadInfo.IsGeneralLocationBundle(bundleName);
    }

    public BundleLoadInfo.LoadType GetLoadType(string bundleName, BundleLoadInfo.LoadConditions loadConditions)
    {
        // Strips the variant first, so a name carrying a variant still finds its plain-named
        // entry.
        bundleName = BundlesUtils.RemoveBundleVariant(bundleName);

        var info = GetLoadInfoByName(bundleName);
        if (info != null)
        {
            return info.GetLoadType(loadConditions);
        }

        return _generalLoadInfo.GetLoadType(bundleName, loadConditions);
    }

    public bool ShouldCopyToStreamingAssets(string bundleName)
    {
        bundleName = BundlesUtils.RemoveBundleVariant(bundleName);

        var info = GetLoadInfoByName(bundleName);
        if (info != null)
        {
            return info.ShouldCopyToStreamingAssets;
        }

        return _generalLoadInfo.ShouldCopyToStreamingAssets(bundleName);
    }

    public bool ShouldUseVariants(string bundleName)
    {
        bundleName = BundlesUtils.RemoveBundleVariant(bundleName);

        var info = GetLoadInfoByName(bundleName);
        if (info != null)
        {
            return info.ShouldUseVariants;
        }

        return _generalLoadInfo.ShouldUseVariants;
    }
    public bool ShouldUseCompressionVariants(string bundleName)
    {
        bundleName = BundlesUtils.RemoveBundleVariant(bundleName);

        var info = GetLoadInfoByName(bundleName);
        if (info != null)
        {
            return info.ShouldUseCompressionVariants;
        }

        return _generalLoadInfo.ShouldUseCompressionVariants;
    }

    /// <summary>
    /// Returns the array itself rather than a copy.
    /// </summary>
    public IEnumerable<BundleLoadInfo> GetAll()
    {
        return _settings;
    }

    /// <summary>
    /// SD graphics takes the SD postfix and any other variant the HD postfix; for example, with an
    /// HD postfix of "_hd", "forest" becomes "forest_hd".
    /// </summary>
    public string AppendVariantName(string bundleName)
    {
        if (!ShouldUseVariants(bundleName))
        {
            return bundleName;
        }

        AssetBundlesVariant variant = AppUtils.GetAssetBundleVariant();

        string postfix =
            variant == AssetBundlesVariant.GraphicsSD ? ResourceManager.GetGameSettings().BundlesPostfixSD : ResourceManager.GetGameSettings().BundlesPostfixHD;

        return $"{bundleName}{postfix}";
    }

    public string AppendCompressionVariantName(string bundleName)
    {
        if (!ShouldUseCompressionVariants(bundleName))
        {
            return bundleName;
        }

        AssetBundlesCompressionVariant variant = ResourceManager.GetGeneralSettings().compressionVariant;

        // Values at or below zero leave the name unchanged; a value of 2 turns "forest" into
        // "forest^2".
        if ((int)variant > 0)
        {
            return $"{bundleName}^{(int)variant}";
        }

        return bundleName;
    }

    public bool ShouldUploadBundle(string bundleName)
    {
        AssetBundlesCompressionVariant variant = ResourceManager.GetGeneralSettings().compressionVariant;

        // With no compression variant every bundle uploads; otherwise only bundles that use
        // compression variants do.
        return variant == AssetBundlesCompressionVariant.None || ShouldUseCompressionVariants(bundleName);
    }

    /// <summary>
    /// Returns the position in _oldChapters plus one, so the first old chapter maps to 1. An
    /// unknown name also gives 1.
    /// </summary>
    public int GetLocationIndexByChapterId(string chapterName)
    {
        for (int i = 0; i < _oldChapters.Length; i++)
        {
            if (chapterName == _oldChapters[i])
            {
                return i + 1;
            }
        }
        
        return 1;
    }
}
