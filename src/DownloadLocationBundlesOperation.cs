/*
 * Gathers the asset bundles that the current location needs, starts loading the ones not yet
 * loaded, and resolves once every load it started has reported back. Do builds the set from two
 * sources: configured Location and Dialogue bundles, and general location bundles listed on the
 * server. _totalBundles counts every bundle chosen, while _list holds only those still loading.
 * OnAssetBundleLoad shrinks _list, and CheckDownloadCompleted unsubscribes and resolves once it is
 * empty. Meanwhile a coroutine reports fractional progress every frame while the promise is
 * pending.
 */
#define RELEASE
#define UNITY_5_6_OR_NEWER
#define UNITY_5
#define UNITY_STANDALONE_WIN
#define UNITY_STANDALONE
#define ENABLE_RMGUI
#define ENABLE_PROFILER
#define ENABLE_UNITYEVENTS
#define ENABLE_OVR_INPUT
#define ENABLE_MICROPHONE
#define ENABLE_COLOR_GAMUT
#define ENABLE_EVENT_SYSTEMS
#define ENABLE_PLAYERLOOPCALLBACKS
#define ENABLE_ACCELERATOR
#define ENABLE_GYROSCOPE
#define ENABLE_COMPASS
#define ENABLE_DRIVING
#define ENABLE_EVENT_QUEUE
#define ENABLE_WEBCAM
#define ENABLE_LOC_SERVICE
#define ENABLE_GENERICS
#define ENABLE_DIRECTOR
#define ENABLE_REMOTE_CONFIG
#define ENABLE_CLOUD_SERVICES
#define ENABLE_CLOUD_SERVICES_ADS
#define ENABLE_CLOUD_SERVICES_CRASH_REPORTING
#define ENABLE_CLOUD_SERVICES_ANALYTICS
#define ENABLE_ANALYTICS
#define ENABLE_CLOUD_SERVICES_PURCHASING
#define ENABLE_VR

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DownloadLocationBundlesOperation : GameLoadOperation
{
	private int _totalBundles;

	private List<string> _list = new List<string>();

	public DownloadLocationBundlesOperation()
	{
	}

	public override void Do()
	{
		// Subscribed before any load starts so that completions of loads started below reach
		// OnAssetBundleLoad; CheckDownloadCompleted removes the handler.
		MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad += OnAssetBundleLoad;
		_totalBundles = 0;
		int currentLocationIndex = GetCurrentLocationIndex();
		BundlesLoadSettings loadSettings = ResourceManager.GetResource<BundlesLoadSettings>("BundlesLoadSettings");
		BundleLoadInfo.LoadConditions conditions = new BundleLoadInfo.LoadConditions
		{
			bundleType = BundleLoadInfo.BundleType.Location,
			locationIndex = currentLocationIndex
		};
		foreach (BundleLoadInfo item in loadSettings.GetAll())
		{
			// Dialogue bundles are also tested against conditions whose bundle type is Location.
			if (item.GetBundleType() == BundleLoadInfo.BundleType.Location || item.GetBundleType() == BundleLoadInfo.BundleType.Dialogue)
			{
				if (item.GetLoadType(conditions) == BundleLoadInfo.LoadType.Load)
				{
					AddBundleToList(item.BundleName);
				}
			}
		}
		// Server names have their variant removed and are de-duplicated, so a bundle served in
		// several variants is considered once.
		foreach (string item2 in from x in MonoSingleton<AssetBundlesLoader>.Instance.GetServerBundlesNames().Select((string x) => x.RemoveBundleVariant()).Distinct()
			where loadSettings.IsGeneralLocationBundle(x)
			select x)
		{
			if (loadSettings.GetLoadType(item2, conditions) == BundleLoadInfo.LoadType.Load)
			{
				// The bundle counts only if its variant-appended name exists on the server, but
				// the base name is what gets loaded and tracked.
				string text = loadSettings.AppendVariantName(item2);
				if (MonoSingleton<AssetBundlesLoader>.Instance.GetServerBundlesNames().Contains(text))
				{
					AddBundleToList(item2);
				}
			}
		}
		// If nothing was queued, _list is already empty and this resolves at once, so the progress
		// coroutine stops as soon as the state is no longer Pending.
		CheckDownloadCompleted();
		InvokeHelper.Invoke(UpdateProgress());
	}

	private IEnumerator UpdateProgress()
	{
		while (base.CurState == RSG.PromiseState.Pending)
		{
			ReportProgress(CalculateProgress());
			yield return null;
		}
	}

	private void AddBundleToList(string bundleName)
	{
		// Counted even when already loaded, so loaded bundles add a full 1 to the progress
		// numerator.
		_totalBundles++;
		if (!MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(bundleName))
		{
			_list.Add(bundleName);
			MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(bundleName, true, null, BundleLoadType.Location);
		}
	}

	private void OnAssetBundleLoad(string bundleName)
	{
		// Remove returns false for bundles this operation did not start, so unrelated loads never
		// trigger the completion check.
		if (_list.Remove(bundleName))
		{
			CheckDownloadCompleted();
		}
	}

	/// <summary>
	/// A positive saved location index wins; otherwise the saved chapter is mapped through the
	/// settings, and with no saves at all the default is location 1.
	/// </summary>
	private int GetCurrentLocationIndex()
	{
		SavesData localSaves = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
		if (localSaves != null)
		{
			int locationIndex = localSaves.QB.LocationIndex;
			if (locationIndex > 0)
			{
				return locationIndex;
			}
			return ResourceManager.GetResource<BundlesLoadSettings>("BundlesLoadSettings").GetLocationIndexByChapterId(localSaves.QB.CurrentChapter);
		}
		return 1;
	}

	private void CheckDownloadCompleted()
	{
		if (_list.Count == 0)
		{
			MonoSingleton<AssetBundlesLoader>.Instance.OnAssetBundleLoad -= OnAssetBundleLoad;
			ReportProgress(1f);
			Resolve();
		}
	}

	private float CalculateProgress()
	{
		// Worked example: with 4 bundles in total and 2 still pending at 0.5 and 0.25, the sum is
		// 2 + 0.75 = 2.75, giving 2.75 / 4 = 0.6875.
		float progressSum = _totalBundles - _list.Count;
		int i = 0;
		for (int count = _list.Count; i < count; i++)
		{
			progressSum += MonoSingleton<AssetBundlesLoader>.Instance.GeBundleLoadingProgress(_list[i]);
		}
		// A zero total avoids dividing by zero and reports the work as complete.
		if (_totalBundles > 0)
		{
			return progressSum / _totalBundles;
		}
		return 1f;
	}
}
