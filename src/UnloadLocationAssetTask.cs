/*
 * Task that clears the objects of its location assets, empties the part's sprite renderers and
 * unloads its bundle if it is loaded, completing in a single Do.
 */
using UnityEngine;

public class UnloadLocationAssetTask : BaseBundleAssetTask
{
    public UnloadLocationAssetTask(string bundleName)
        : base(bundleName)
    {
    }

    public override void Do()
    {
        foreach (BaseLocationAsset locationAsset in _locationAssets)
        {
            locationAsset.ClearObject();
        }
        // A part that was never set has a null sprite list and is skipped.
        if (_part.sprites != null)
        {
            for (int i = 0; i < _part.sprites.Count; i++)
            {
                for (int j = 0; j < _part.sprites[i].spriteRenderers.Count; j++)
                {
                    _part.sprites[i].spriteRenderers[j].sprite = null;
                }
            }
        }
        if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(base.BundleName))
        {
            MonoSingleton<AssetBundlesLoader>.Instance.UnloadAssetBundle(base.BundleName, unloadAllObjects: false);
        }
        base.IsCompleted = true;
    }
}
