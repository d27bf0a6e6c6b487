/*
 * Reloads a bundle: the constructor unloads it if it is already loaded. Do marks the task
 * completed once the bundle is loaded, and otherwise starts loading it with the Resources load
 * type, so completion is set only by a later Do call.
 */
using Match3Engine;

public class ReloadBundleAssetTask : BaseBundleAssetTask
{
	public ReloadBundleAssetTask(string bundleName) : base(bundleName)
	{
		if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(bundleName))
		{
			MonoSingleton<AssetBundlesLoader>.Instance.UnloadAssetBundle(bundleName, true);
		}
	}

	public override void Do()
	{
		if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(this.BundleName))
		{
			this.IsCompleted = true;
		}
		else
		{
			MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(this.BundleName, true, null, BundleLoadType.Resources);
		}
	}
}
