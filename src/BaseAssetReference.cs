/*
 * Base class for components that fill a UI element from a named asset. GetAssetObject resolves
 * only RefInfo entries that have an empty bundle name and a non-empty asset name, reading an
 * AssetReferenceSO from AssetReferences and casting its asset to T. Every other entry yields null.
 */
using UnityEngine;

public abstract class BaseAssetReference : MonoBehaviour
{
    public enum AssetType
    {
        None = -1,
        Sprite = 0,
        TextMesh = 1,
        Button = 2,
        Primitive = 3,
        Group = 4,
    }

    public RefInfo MainInfo;

    public T GetAssetObject<T>() where T : Object
    {
        return GetAssetObject<T>( MainInfo);
    }

    public T GetAssetObject<T>(RefInfo refInfo) where T : Object
    {
        // Any entry with a bundle name set falls straight through to null.
        if (string.IsNullOrEmpty(refInfo.bundleName) && !string.IsNullOrEmpty(refInfo.assetName))
        {
            var assetReference = ResourceManager.GetResource<AssetReferenceSO>("AssetReferences", refInfo.assetName);
            
            if (assetReference == null)
            {
                Debug.LogError("asset is null " + refInfo.assetName, gameObject);
                return null;
            }
            
            // The as cast gives null, with no log, when the stored asset is not a T.
            return assetReference.asset as T;
        }

        return null;
    }

    public abstract bool NeedLoad();
    public abstract void LoadObject();
    public abstract void Clear();
    public abstract AssetType GetAssetType();
}
