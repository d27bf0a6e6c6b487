/*
 * Base bundle task plus the tasks for startup bundles. A task holds its bundle name, a completion
 * flag only subclasses set, and optional location assets and part; the loaders call Do until
 * IsCompleted and then DoPostAction on every task. Startup tasks complete when bundles are
 * disabled or the loaded version is current, and otherwise load the bundle again.
 */
using System.Collections.Generic;

public abstract class BaseBundleAssetTask
{
	protected List<BaseLocationAsset> _locationAssets = new List<BaseLocationAsset>();

	protected LocationAssetsHolder.LocationPart _part;

	public string BundleName
	{
		get;
		private set;
	}

	public bool IsCompleted
	{
		get;
		protected set;
	}

	public BaseBundleAssetTask(string bundleName)
	{
		BundleName = bundleName;
	}

	public void AddLocationAsset(BaseLocationAsset locationAsset)
	{
		_locationAssets.Add(locationAsset);
	}

	public void SetLocationPart(LocationAssetsHolder.LocationPart part)
	{
		_part = part;
	}

	public virtual bool IsLoadingScreenRequeired()
	{
		return false;
	}

	public abstract void Do();

	public virtual void DoPostAction()
	{
	}

	public bool IsBundleCached()
	{
		return MonoSingleton<AssetBundlesLoader>.Instance.IsBundleCached(BundleName);
	}
}
public class LoadInitialBundleTask : BaseBundleAssetTask
{
	public LoadInitialBundleTask(string bundleName)
		: base(bundleName)
	{
	}

	public override bool IsLoadingScreenRequeired()
	{
		return !MonoSingleton<AssetBundlesLoader>.Instance.IsBundleCached(base.BundleName);
	}

	public override void Do()
	{
		// With bundles disabled there is nothing to load, so the task completes at once.
		if (MonoSingleton<AssetBundlesLoader>.Instance.IsBundlesDisabled())
		{
			base.IsCompleted = true;
			return;
		}
		if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(base.BundleName, out var version))
		{
			int bundleFullVersion = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleFullVersion(base.BundleName);
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				UnityEngine.Debug.LogWarning("Compare bundle versions " + base.BundleName + " " + bundleFullVersion + " " + version);
			}
			// A loaded bundle whose version equals the full version is kept; any other version is
			// unloaded and loaded again, leaving the task incomplete until the next Do.
			if (bundleFullVersion == version)
			{
				base.IsCompleted = true;
				return;
			}
			MonoSingleton<AssetBundlesLoader>.Instance.UnloadAssetBundle(base.BundleName, true);
		}
		MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(base.BundleName, withDependencies: true, null, BundleLoadType.Resources);
	}
}
public class LoadAudioBundleTask : LoadInitialBundleTask
{
	public LoadAudioBundleTask(string bundleName)
		: base(bundleName)
	{
	}

	public override void DoPostAction()
	{
		base.DoPostAction();
		if (MonoSingleton<Match3Engine.AudioAssistant>.HasInstance)
		{
			// Sounds are reloaded only when the audio assistant already exists.
			MonoSingleton<Match3Engine.AudioAssistant>.Instance.LoadSouds();
		}
	}
}
public class LoadSettingsBundleTask : LoadInitialBundleTask
{
	public LoadSettingsBundleTask(string bundleName)
		: base(bundleName)
	{
	}

	public override void DoPostAction()
	{
		base.DoPostAction();
		// Switches to the current language again once the bundle has loaded, then calls
		// LocalizationUtils.UpdateILocalize.
		Language.SwitchLanguage(Language.CurrentLanguage());
		LocalizationUtils.UpdateILocalize();
	}
}
