/*
 * Coordinates rewarded-video ads between an IAdsProvider, a set of AdUnit targeting rules, and the
 * game's UI, audio and analytics. Units load asynchronously through IAdsSettings into a dictionary
 * keyed by Id, and the provider is initialized once at least one unit exists. Callers ask whether
 * a unit is available or waiting for a location, then pass it to ShowAd. ShowAd stores the unit,
 * location and source parameters and mutes audio. The OnAdViewed, OnAdClosed and OnAdFailed
 * callbacks read that stored state to grant the reward, restore audio, open the reward dialog and
 * send analytics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using System.Linq;
using Assets.Scripts.Quests;

public class AdsController : IGameUnit
{
	public IAdsProvider CurrentAdsProvider { get; private set; }

	public AdUnit CurrentUnit { get; private set; }

	public AdLocation CurrentLocation { get; private set; }

	/// <summary>
	/// Set true after any NoLives view in OnAdViewed and never cleared in this class; its setter is
	/// public so other code can reset it.
	/// </summary>
	public bool AdViewForLivesBeforeLevel { get; set; }

	private bool _unitsLoaded;

	private IAdsSettings _adsSettings;

	private Dictionary<string, AdUnit> _units = new Dictionary<string, AdUnit>();

	private SourceParameters _sourceParams;

	private UIEventsArgs _cachedUIEventAtgs = new UIEventsArgs() { eventType = UIEventType.AdsUpdated };

	/// <summary>
	/// Unlike CurrentUnit, this is kept after a view completes, so CreateAdPArams can still look up
	/// the reward for analytics.
	/// </summary>
	private AdUnit _lastUnit;

	public AdsController()
	{
		_adsSettings = ResourceManager.GetAdsSettings().GetIAdsSettings();
		CurrentAdsProvider = ResourceManager.GetAdsSettings().GetAdsProvider();
	}

	public bool ShouldDisplay(AdLocation location)
	{
		switch (location) {
		case AdLocation.NoLives:
				// NoLives needs both a non-positive GetTimeLeftNotLoseHearts and zero or fewer
				// hearts; LostOneLife needs only the timer condition.
				return MonoSingleton<GameController>.Instance.GetTimeLeftNotLoseHearts() <= 0 && !(MonoSingleton<GameController>.Instance.GetHearts() > 0);
		case AdLocation.LostOneLife:
			return MonoSingleton<GameController>.Instance.GetTimeLeftNotLoseHearts() <= 0;
		case AdLocation.Journal:
			if(!MonoSingleton<QuestSystem>.HasInstance)
			{
				return false;
			}
			QuestSystem questSystem = MonoSingleton<QuestSystem>.Instance;
			Chapter currentChapter = questSystem.GetCurrentChapter();

				return !"training".Equals(currentChapter.Id);
		default:
			return true;
		}

	}

	public bool IsAdAvailable(AdLocation location)
	{
		return IsProviderReady(location) && GetAvailableUnit(location) != null;
	}

	public bool IsAdAvailable(AdLocation location, out AdUnit unit)
	{
		unit = null;
		// The provider is checked first, so unit stays null whenever the provider has no rewarded
		// video for this location.
		if (IsProviderReady(location)) {
			unit = GetAvailableUnit(location);
			return unit != null;
		}
		return false;
	}

	public bool IsAdWaiting(AdLocation location, out AdUnit unit)
	{
		unit = null;
		if (IsProviderReady(location)) {
			unit = GetWaitingUnit(location);
			return unit != null;
		}
		return false;
	}

	public void LoadActiveAdUnits()
	{
		// Once a load succeeds, no further loads happen. A failed load leaves the flag false, so
		// the next game reset or level change retries.
		if (CurrentAdsProvider != null && !_unitsLoaded) {
			_adsSettings.LoadAdUnits(OnGetUnits);
		}
	}

	private AdUnit GetAvailableUnit(AdLocation location)
	{
		if (_units == null) {
			return null;
		}
		// Returns whichever matching unit the dictionary enumerates first, so with several matches
		// the choice follows enumeration order.
		return _units.Values.FirstOrDefault(x => x.IsAvailable(location));
	}


	private AdUnit GetWaitingUnit(AdLocation location)
	{
		if (_units == null) {
			return null;
		}
		return _units.Values.FirstOrDefault(x => x.IsWaiting(location));
	}

	private bool IsProviderReady(AdLocation location)
	{
		return CurrentAdsProvider != null && CurrentAdsProvider.IsAdAvailable(AdType.RewardedVideo, location);
	}

#region Actions
	public void ShowAd(AdUnit unit, AdLocation location, SourceParameters sourceParams)
	{
		CurrentUnit = unit;
		CurrentLocation = location;
		_lastUnit = unit;
		_sourceParams = sourceParams;
		MonoSingleton<AudioManager>.Instance.Mute(true);
		CurrentAdsProvider.ShowAdvertising(AdType.RewardedVideo, CurrentLocation);
	}

	public void ShowAd(AdUnit unit, AdLocation location)
	{
		//По умолчанию main_scene
		SourceParameters sourceParams = new SourceParameters()
		{
			sourceTypeId = MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene" ? "match3" : "main_scene"
		};
		ShowAd(unit, location, sourceParams);
	}

	public void OnAdClosed(int providerType)
	{
		MonoSingleton<AudioManager>.Instance.Mute(false);
		if(MonoSingleton<AnalyticsController>.HasInstance)
		{
			AdParams adParams = CreateAdPArams(true, providerType);
			MonoSingleton<AnalyticsController>.Instance.TrackAdClose(adParams);
		}
	}

	public void OnAdViewed(int providerType)
	{
		if (CurrentUnit != null) {
			if (MonoSingleton<StorageController>.HasInstance) {
				MonoSingleton<StorageController>.Instance.Progress.AdsViews += 1;
				MonoSingleton<StorageController>.Instance.Progress.AdsViewsCurrentDay += 1;
				MonoSingleton<StorageController>.Instance.AdsHistory.AddView(CurrentLocation);
			}

			// CurrentUnit is still set here and during ShowUIRewardWindow, which reads it. It is
			// cleared only afterward, so a repeated OnAdViewed for the same show grants nothing.
			CurrentUnit.ReceiveRewardOnLocation(CurrentLocation);

			ShowUIRewardWindow();

			CurrentUnit = null;

			// CurrentLocation survives the reset above, so this line and the analytics below still
			// see the viewed location.
			AdViewForLivesBeforeLevel |= CurrentLocation == AdLocation.NoLives;

			if(MonoSingleton<StorageController>.HasInstance && MonoSingleton<AnalyticsController>.HasInstance)
			{
				MonoSingleton<AnalyticsController>.Instance.TrackWatchAd(CurrentLocation, MonoSingleton<StorageController>.Instance.Progress.AdsViews);

				AdParams adParams = CreateAdPArams(true, providerType);
				MonoSingleton<AnalyticsController>.Instance.TrackAd(adParams);
			}
		}
		UpdateAds();
	}

	public void OnAdFailed(int providerType)
	{
		// Requires ShowAd to have run at least once, because CreateAdPArams reads _lastUnit.
		AdParams adParams = CreateAdPArams(false, providerType);
		MonoSingleton<AnalyticsController>.Instance.TrackAd(adParams);
	}

	public void ShowUIRewardWindow()
	{
		switch (CurrentLocation) {
		case AdLocation.Default:
		case AdLocation.Journal:
			// Coins dialogs use GetCoinsAmount, which reads the Default location's reward even for
			// Journal. Lives dialogs use the current location's reward amount, and other locations
			// open no dialog.
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog", null, UIRewardType.Coins, CurrentUnit.GetCoinsAmount(), 0);
			break;
		case AdLocation.LostOneLife:
		case AdLocation.NoLives:
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog", null, UIRewardType.Lifes, 0, CurrentUnit.GetAdUnitLocation(CurrentLocation).Reward.GetAmount());
			break;
		}
	}

	public void UpdateAds()
	{
		UIMainController.Instance.NotifyActiveWindows(_cachedUIEventAtgs);
	}
#endregion

#region callback
	private void OnGetUnits(LoadAdUnitsResult res)
	{
		if (res.success) {
			_unitsLoaded = true;
			// The dictionary is rebuilt from scratch on each successful load; Add throws if two
			// loaded units share an Id.
			_units = new Dictionary<string, AdUnit>();
			foreach (var unit in res.units) {
				_units.Add(unit.Id, unit);
			}
			if (CurrentAdsProvider != null && _units.Count > 0) {
				CurrentAdsProvider.Initialize();
			}
		}
		UpdateAds();
	}
#endregion

#region listenerlisterners
	public void OnGameStart()
	{
	}

	public void OnGameReset()
	{
		LoadActiveAdUnits();
	}

	public void OnLevelChanged(string levelName)
	{
		LoadActiveAdUnits();
	}
	public void OnGameEvent(GameEventArgs args)
	{
	}
#endregion

		private AdParams CreateAdPArams(bool success, int providerType)
		{
				AdParams adParams = new AdParams();

				adParams.location = CurrentLocation;
				adParams.success = success;
				// Throws if the current location has no entry in the last shown unit.
				adParams.reward = _lastUnit.GetRewardOnLocation(CurrentLocation);
				adParams.isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
				adParams.livesBalance = MonoSingleton<StorageController>.Instance.Progress.Hearts;
				adParams.coinsBalance = MonoSingleton<StorageController>.Instance.Progress.Coins;
				adParams.sourceParams = _sourceParams;
				adParams.providerType = providerType;

				return adParams;
		}
}
