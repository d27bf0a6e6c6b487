/*
 * Abstract scene component naming one asset in the bundle given by bundleName; subclasses supply
 * its path and kind, receive the loaded object and clear it.
 */
using System.IO;
using UnityEngine;

public abstract class BaseLocationAsset : MonoBehaviour
{
    public enum LoadAssetType
    {
        GameObject,
        Sprite
    }

    public string bundleName;

    public string GetAssetName()
    {
        return Path.GetFileNameWithoutExtension(GetFullPath());
    }

    public abstract bool NeedLoad();

    public abstract void PutObject(Object obj);

    public abstract string GetFullPath();

    public abstract LoadAssetType GetLoadAssetType();

    public abstract void ClearObject();
}
