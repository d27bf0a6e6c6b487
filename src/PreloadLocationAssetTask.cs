/// <summary>
/// Bundle task that completes at once and, in the post-action step, requests its bundle without
/// dependencies if it is neither loaded nor cached.
/// </summary>
public class PreloadLocationAssetTask : BaseBundleAssetTask
{
    public PreloadLocationAssetTask(string bundleName)
        : base(bundleName)
    {
    }

    public override void Do()
    {
        base.IsCompleted = true;
    }

    public override void DoPostAction()
    {
        AssetBundlesLoader instance = MonoSingleton<AssetBundlesLoader>.Instance;
        if (!instance.IsAssetBundleLoaded(base.BundleName) && !instance.IsBundleCached(base.BundleName))
        {
            instance.LoadAssetBundle(base.BundleName, withDependencies: false, null, BundleLoadType.Location);
        }
    }
}
