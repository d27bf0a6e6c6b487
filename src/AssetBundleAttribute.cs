/*
 * Inspector property attribute carrying one string; AssetBundleObject passes it the field name
 * "m_Source".
 */
using UnityEngine;

public class AssetBundleAttribute : PropertyAttribute
{
    #region Public Properties

    public string propertyGuid;

    #endregion

    #region Public Methods

    public AssetBundleAttribute(string propertyGuid)
    {
        this.propertyGuid = propertyGuid;
    }

    #endregion
}
