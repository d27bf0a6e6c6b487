/*
 * Serializable reference to an asset that is resolved on the first GetSource call and cached
 * afterwards. With a bundle name set, it asks AssetBundlesLoader by the stored path and then by
 * the path's file name; with no bundle name, it resolves bundlePath through ResourceManager.
 */
using System;
using System.IO;

using UnityEngine;

[Serializable]
public class AssetBundleObject<T> where T : UnityEngine.Object
{
    [SerializeField]
    public string name;

    [AssetBundle("m_Source")]
    [SerializeField]
    public string bundleName;

    [AssetReference]
    [SerializeField]
    protected string bundlePath;

    [AssetPath("bundlePath", "bundleName", "name")]
    public string m_Source;

    /// <summary>
    /// Kept out of serialization, so every deserialized instance starts unresolved.
    /// </summary>
    [NonSerialized]
    private T m_object;

    #region Editor

    public void AddSource(T source)
    {
    }

    public void UpdateBundles()
    {
    }

    public void UpdateSource()
    {
    }

    #endregion

    public T GetSource()
    {
        // A null result is not remembered as a miss, so a failed lookup runs again on the next
        // call.
        if (m_object == null)
        {
            if (!string.IsNullOrEmpty(bundleName))
            {
                m_object = AssetBundlesLoader.Instance.GetBundleAsset<T>(bundleName, bundlePath);
                if (m_object == null)
                {
                    // Second attempt by bare name: for example, "Assets/Art/icon.png" becomes
                    // "icon".
                    m_object = AssetBundlesLoader.Instance.GetBundleAssetByName<T>(bundleName, Path.GetFileNameWithoutExtension(bundlePath));
                }
            }
            else
            {
                m_object = ResourceManager.GetAssetByReference<T>(bundlePath);
            }
        }

        return m_object;
    }
}
