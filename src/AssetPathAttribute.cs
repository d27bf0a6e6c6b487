/*
 * Inspector attribute that names, by field name, the sibling fields holding an asset's path,
 * bundle name and asset name. It can also carry an expected asset type and a full-path flag. The
 * asset fields further down are not assigned by either constructor.
 */
using System;
using UnityEngine;

public class AssetPathAttribute : PropertyAttribute
{
    #region Public Properties

    public Type type;
    public string propertyPath;
    public string propertyBundleName;
    public string propertyAssetName;
    public bool fullPath;

    #endregion

    #region Public Methods

    /// <summary>
    /// Default for the optional name arguments; it is const, so it can serve as a default parameter
    /// value.
    /// </summary>
    private const string STRING_EMPTY = "";

    public string assetPath;
    public string assetBundleName;
    public string assetName;

    public UnityEngine.Object assetObject;

    /// <summary>
    /// fullPath defaults to true in both constructors.
    /// </summary>
    public AssetPathAttribute(Type type, string propertyPath = STRING_EMPTY, string propertyBundleName = STRING_EMPTY, string propertyAssetName = STRING_EMPTY, bool fullPath = true)
    {
        this.type = type;
        this.propertyPath = propertyPath;
        this.propertyBundleName = propertyBundleName;
        this.propertyAssetName = propertyAssetName;
        this.fullPath = fullPath;
    }

    /// <summary>
    /// Leaves type null. Used by uses such as AssetBundleObject's three-name form, where no type is
    /// given.
    /// </summary>
    public AssetPathAttribute(string propertyPath = STRING_EMPTY, string propertyBundleName = STRING_EMPTY, string propertyAssetName = STRING_EMPTY, bool fullPath = true)
    {
        this.propertyPath = propertyPath;
        this.propertyBundleName = propertyBundleName;
        this.propertyAssetName = propertyAssetName;
        this.fullPath = fullPath;
    }

    #endregion
}
