/*
 * Loads a fixed set of startup bundles one at a time through the AssetBundlesLoader singleton.
 * LoadInitialBundles builds one task per bundle, subscribes to the loader's bundle-loaded event
 * and starts the chain; each event reruns the waiting task and the check moves on to the next
 * incomplete one. Once all tasks are complete, post actions run, the event is unsubscribed and the
 * callback gets true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class InitialBundlesLoader
{
	private bool _bundlesLoading;

	private Action<bool> _assetsLoadCallback;

	private Dictionary<string, BaseBundleAssetTask> _tasksDict;

	public bool IsBundlesLoaded
	{
		get;
		private set;
	}

	public void LoadInitialBundles(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
	{
		// Calls made while a run is in progress are ignored, so the first call's callback and
		// subscription stay in place.
		if (_bundlesLoading)
		{
			return;
		}
		if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
		{
			MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
		}
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		_bundlesLoading = true;
		_assetsLoadCallback = assetsLoadCallback;
		CreateTasks();
		// The start callback fires only when some task needs a loading screen, which for these
		// tasks means its bundle is not cached.
		if (_tasksDict.Values.Any((BaseBundleAssetTask x) => x.IsLoadingScreenRequeired()))
		{
			assetsStartLoadCallback();
		}
		CheckAllBundlesLoaded();
	}

	public float GetProgressValue()
	{
		int count = 0;
		float progressSum = 0f;
		foreach (BaseBundleAssetTask value in _tasksDict.Values)
		{
			count++;
			progressSum += MonoSingleton<AssetBundlesLoader>.Instance.GeBundleLoadingProgress(value.BundleName);
		}
		// No tasks, as after a finished run clears the dictionary, counts as fully loaded.
		// Example: three tasks at 1, 0.5 and 0 give 0.5.
		if (count <= 0)
		{
			return 1f;
		}
		return progressSum / count;
	}

	private void CreateTasks()
	{
		_tasksDict = new Dictionary<string, BaseBundleAssetTask>();
		_tasksDict.Add("commonresources", new LoadInitialBundleTask("commonresources"));
		_tasksDict.Add("settings", new LoadInitialBundleTask("settings"));
		_tasksDict.Add("uibundle", new LoadInitialBundleTask("uibundle"));
		_tasksDict.Add("audioresources", new LoadAudioBundleTask("audioresources"));
		_tasksDict.Add("match3_levels", new LoadInitialBundleTask("match3_levels"));
		_tasksDict.Add("localization", new LoadSettingsBundleTask("localization"));
		// The m3creator bundle is added only with cheat mode on outside production; the font
		// bundle only when the current language maps to one.
		if (ResourceManager.GetGeneralSettings().CheatMode && ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production)
		{
			_tasksDict.Add("m3creator", new LoadSettingsBundleTask("m3creator"));
		}
		FontTexturesLoader fontTextureLoader = ResourceManager.GetFontTextureLoader();
		string bundleNameByLanguageCode = fontTextureLoader.GetBundleNameByLanguageCode(Language.CurrentLanguage());
		if (bundleNameByLanguageCode != null)
		{
			_tasksDict.Add(bundleNameByLanguageCode, new LoadSettingsBundleTask(bundleNameByLanguageCode));
		}
	}

	private void CheckAllBundlesLoaded()
	{
		if (_bundlesLoading)
		{
			BaseBundleAssetTask baseBundleAssetTask = Enumerable.FirstOrDefault(_tasksDict.Values, (BaseBundleAssetTask x) => !x.IsCompleted);
			if (baseBundleAssetTask != null)
			{
				baseBundleAssetTask.Do();
				if (baseBundleAssetTask.IsCompleted)
				{
					CheckAllBundlesLoaded();
				}
			}
			else if (!_tasksDict.Values.Any((BaseBundleAssetTask x) => !x.IsCompleted))
			{
				foreach (BaseBundleAssetTask value in _tasksDict.Values)
				{
					value.DoPostAction();
				}
				_tasksDict.Clear();
				_bundlesLoading = false;
				MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
				IsBundlesLoaded = true;
				_assetsLoadCallback(obj: true);
			}
		}
	}

	private void DoTasks()
	{
		foreach (BaseBundleAssetTask value in _tasksDict.Values)
		{
			value.Do();
		}
		CheckAllBundlesLoaded();
	}

	private void OnAssetBundleLoad(string bundleName)
	{
		if (_tasksDict.ContainsKey(bundleName) && !_tasksDict[bundleName].IsCompleted)
		{
			_tasksDict[bundleName].Do();
		}
		CheckAllBundlesLoaded();
	}
}
