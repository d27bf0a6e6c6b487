/*
 * Loads and unloads location bundles for the current chapter's location. CreateTasks makes one
 * task per Location or Dialogue bundle by its load type, then attaches the location parts and the
 * assets under the scene's "Locations" object, adding tasks for their bundles where needed. Tasks
 * run one at a time, advanced by the loader's bundle-loaded event; at the end post actions run,
 * the tasks are kept for UnloadAssetsFromScene and the callback gets true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using DG.Tweening;
using UnityEngine;

public class LocationBundlesController
{
	private bool _bundlesLoading;

	private Action<bool> _assetsLoadCallback;

	private Dictionary<string, BaseBundleAssetTask> _tasksDict;

	/// <summary>
	/// Filled only when a load run finishes; UnloadAssetsFromScene walks it, so it needs a finished
	/// run.
	/// </summary>
	private BaseBundleAssetTask[] _currentLoadedBundles;

	/// <summary>
	/// Records Location or Dialogue bundles that got a full load task; rebuilt on each CreateTasks.
	/// </summary>
	private List<LocationController.LoadedBundle> _loadedBundlesByLocationIndex = new List<LocationController.LoadedBundle>();

	private BundlesLoadSettings _loadSettings;

	/// <summary>
	/// Kept so CreateTask gives bundles found only on scene objects the same conditions as the
	/// listed ones.
	/// </summary>
	private BundleLoadInfo.LoadConditions _loadContidions;

	public void LoadAssetsToScene(Action assetsStartLoadCallback, Action<bool> assetsLoadCallback)
	{
		if (!MonoSingleton<AssetBundlesLoader>.HasInstance)
		{
			MonoSingleton<AssetBundlesLoader>.CreateInstance(true);
		}
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		_bundlesLoading = true;
		_assetsLoadCallback = assetsLoadCallback;
		CreateTasks();
		if (_tasksDict.Values.Any((BaseBundleAssetTask x) => x.IsLoadingScreenRequeired()))
		{
			assetsStartLoadCallback();
		}
		CheckAllTasksCompleted();
		// Screen sleep stays off until CheckAllTasksCompleted turns it back on at the end of the
		// run.
		AppUtils.EnableScreenSleep(false);
	}

	public void UnloadAssetsFromScene()
	{
		// Every task of the last run is unloaded with true, including preload and unload tasks.
		for (int i = 0; i < _currentLoadedBundles.Length; i++)
		{
			MonoSingleton<AssetBundlesLoader>.Instance.UnloadAssetBundle(_currentLoadedBundles[i].BundleName, true);
		}
	}

	public string GetProgressString()
	{
		int total = 0;
		int completed = 0;
		foreach (BaseBundleAssetTask value in _tasksDict.Values)
		{
			// Only full-load tasks count, so preload and unload tasks never show; two of five
			// loaded gives "2/5", and an empty dictionary after a run gives "0/0".
			if (value is LoadLocationAssetsTask)
			{
				total++;
				if (value.IsCompleted)
				{
					completed++;
				}
			}
		}
		return $"{completed}/{total}";
	}

	public float GetProgressValue()
	{
		int count = 0;
		float progressSum = 0f;
		foreach (BaseBundleAssetTask value in _tasksDict.Values)
		{
			if (value is LoadLocationAssetsTask)
			{
				count++;
				progressSum += MonoSingleton<AssetBundlesLoader>.Instance.GeBundleLoadingProgress(value.BundleName);
			}
		}
		// As with the string, only full-load tasks are averaged, and having none counts as 1.
		if (count <= 0)
		{
			return 1f;
		}
		return progressSum / count;
	}

	public IEnumerable<LocationController.LoadedBundle> GetLoadedBundlesByLocationIndex()
	{
		return _loadedBundlesByLocationIndex;
	}

	private void CreateTasks()
	{
		_tasksDict = new Dictionary<string, BaseBundleAssetTask>();
		_loadedBundlesByLocationIndex.Clear();
		int currentLocationIndex = GetCurrentLocationIndex();
		_loadSettings = ResourceManager.GetBundlesLoadSettings();
		_loadContidions = new BundleLoadInfo.LoadConditions
		{
			bundleType = BundleLoadInfo.BundleType.Location,
			locationIndex = currentLocationIndex
		};
		foreach (BundleLoadInfo item in _loadSettings.GetAll())
		{
			if (item.GetBundleType() == BundleLoadInfo.BundleType.Location || item.GetBundleType() == BundleLoadInfo.BundleType.Dialogue)
			{
				BundleLoadInfo.LoadType loadType = item.GetLoadType(_loadContidions);
				BaseBundleAssetTask baseBundleAssetTask = CreateTaskByLoadType(item.BundleName, loadType);
				// Bundle names must be unique among Location and Dialogue entries, since
				// Dictionary.Add throws on a repeated key.
				_tasksDict.Add(item.BundleName, baseBundleAssetTask);
				if (baseBundleAssetTask is LoadLocationAssetsTask)
				{
					_loadedBundlesByLocationIndex.Add(new LocationController.LoadedBundle
					{
						bundleName = item.BundleName,
						bundleType = item.GetBundleType()
					});
				}
			}
		}
		// Parts are attached before assets, and both can add tasks for bundles the settings did
		// not list.
		LocationAssetsHolder component = GameObject.Find("Locations").GetComponent<LocationAssetsHolder>();
		for (int i = 0; i < component.locationParts.Count; i++)
		{
			LocationAssetsHolder.LocationPart part = component.locationParts[i];
			AddLocationPartToTask(part);
		}
		BaseLocationAsset[] componentsInChildren = GameObject.Find("Locations").GetComponentsInChildren<BaseLocationAsset>(includeInactive: true);
		foreach (BaseLocationAsset baseLocationAsset in componentsInChildren)
		{
			// For LocationAsset, this skips assets that already have a child or belong to another
			// location.
			if (baseLocationAsset.NeedLoad())
			{
				AddLocationAssetToTask(baseLocationAsset);
			}
		}
	}

	private void AddLocationAssetToTask(BaseLocationAsset locationAsset)
	{
		string bundleName = locationAsset.bundleName;
		if (!_tasksDict.ContainsKey(bundleName))
		{
			// The load type for such a bundle comes from _loadSettings with the stored conditions.
			_tasksDict.Add(bundleName, CreateTask(bundleName));
		}
		_tasksDict[bundleName].AddLocationAsset(locationAsset);
	}

	private void AddLocationPartToTask(LocationAssetsHolder.LocationPart part)
	{
		string bundleName = part.bundleName;
		if (!_tasksDict.ContainsKey(bundleName))
		{
			_tasksDict.Add(bundleName, CreateTask(bundleName));
		}
		_tasksDict[bundleName].SetLocationPart(part);
	}

	private void DoTasks()
	{
		foreach (BaseBundleAssetTask value in _tasksDict.Values)
		{
			value.Do();
		}
		CheckAllTasksCompleted();
	}

	private void CheckAllTasksCompleted()
	{
		if (_bundlesLoading)
		{
			// Tasks advance one at a time; a task that completes inside Do lets the check move
			// straight on, while one still waiting on its bundle resumes from OnAssetBundleLoad.
			BaseBundleAssetTask baseBundleAssetTask = Enumerable.FirstOrDefault(_tasksDict.Values, (BaseBundleAssetTask x) => !x.IsCompleted);
			if (baseBundleAssetTask != null)
			{
				baseBundleAssetTask.Do();
				if (baseBundleAssetTask.IsCompleted)
				{
					CheckAllTasksCompleted();
				}
			}
			else if (!_tasksDict.Values.Any((BaseBundleAssetTask x) => !x.IsCompleted))
			{
				foreach (BaseBundleAssetTask value in _tasksDict.Values)
				{
					value.DoPostAction();
				}
				// The tasks are copied before the dictionary is cleared, so UnloadAssetsFromScene
				// can still reach these bundles.
				_currentLoadedBundles = _tasksDict.Values.ToArray();
				_tasksDict.Clear();
				_bundlesLoading = false;
				MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
				_assetsLoadCallback(obj: true);
				AppUtils.EnableScreenSleep(true);
			}
		}
	}

	private void OnAssetBundleLoad(string bundleName)
	{
		// Events for bundles outside this run, or for tasks already done, just rerun the check.
		if (_tasksDict.ContainsKey(bundleName) && !_tasksDict[bundleName].IsCompleted)
		{
			_tasksDict[bundleName].Do();
		}
		CheckAllTasksCompleted();
	}

	private BaseBundleAssetTask CreateTaskByLoadType(string bundleName, BundleLoadInfo.LoadType loadType)
	{
		switch (loadType)
		{
		case BundleLoadInfo.LoadType.Load:
			return new LoadLocationAssetsTask(bundleName);
		case BundleLoadInfo.LoadType.Preload:
			return new PreloadLocationAssetTask(bundleName);
		default:
			return new UnloadLocationAssetTask(bundleName);
		}
	}

	private BaseBundleAssetTask CreateTask(string bundleName)
	{
		BundleLoadInfo.LoadType loadType = _loadSettings.GetLoadType(bundleName, _loadContidions);
		return CreateTaskByLoadType(bundleName, loadType);
	}

    private int GetCurrentLocationIndex()
	{
		Chapter currentChapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter();
		return currentChapter.LocationIndex;
	}
}
