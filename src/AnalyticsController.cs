/*
 * Forwards game events (levels, coins, rewards, purchases, ads, social actions, push notifications
 * and memory warnings) to several analytics back ends: the DevToDevSystem singleton, an AppsFlyer
 * component, the Facebook SDK, GuruTraff, a WebGL Google Analytics wrapper and a game-server
 * tracker. Start must run first: it reads the per-platform analytics settings and sets the flag
 * that most Track methods check before doing anything. Many events are enriched at call time with
 * the current default match-3 level, the coin balance, saved progress or the depositor status
 * taken from other singletons. A few methods also write back into saved data (highest level
 * reached, shop-open level, the all-friends-invited flag), so the matching server events fire only
 * once per new value.
 */
using GameUtils;
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Facebook.Unity;
using UnityEngine.Purchasing;
using Match3Engine;

public class AnalyticsController : MonoSingleton<AnalyticsController>
{
	/// <summary>
	/// Push-notification platform kinds, with explicit values 1 and 2.
	/// </summary>
	public enum PnType
	{
		GCM = 1,
		IPHONE = 2
	}

	/// <summary>
	/// Filled from a component on this same GameObject in Start, so it is null before Start runs;
	/// TrackGameEnter, TrackLevelCompleted and TrackIAP dereference it.
	/// </summary>
	private AppsFlyerAnalytics _appsFlyerAnalytics;
	/// <summary>
	/// Created at construction, unlike the AppsFlyer field, so the WebGL and game-server trackers
	/// can be used before Start.
	/// </summary>
	private WebglGoogleAnalytics _webglGA = new WebglGoogleAnalytics();
	private GameServerTracker _gsTracker = new GameServerTracker();
	/// <summary>
	/// Set to true only in Start, and only when platform settings exist and a DevToDevSystem
	/// instance is present; it is never reset in the code shown. AnalyticsIsDisabled reads it.
	/// </summary>
	private bool _isAnalyticsEnabled;
	private bool _isAccountCreated;
	/// <summary>
	/// Starts at float.MinValue, so the first memory warning always passes the cooldown check in
	/// TrackMemoryWarningReceived.
	/// </summary>
	private float _lastMemoryWarningTime = float.MinValue;
	/// <summary>
	/// Counts every memory warning, including those suppressed by the cooldown, so each report
	/// carries the running total.
	/// </summary>
	private int _memoryWarningAmount = 0;

    private TutorialSteps _tutorialSteps = new TutorialSteps();


    public AppsFlyerAnalytics AppsFlyerAnalytics
	{
		get { return _appsFlyerAnalytics; }
	}

    public TutorialSteps TutorialSteps
    {
        get
        {
            return _tutorialSteps;
        }
    }

    /// <summary>
    /// Keeps this object alive across scene loads, then enables analytics and hooks the Facebook
    /// login and logout callbacks. Without platform settings, analytics stays disabled and the
    /// Facebook handlers are never attached.
    /// </summary>
    void Start()
	{
		DontDestroyOnLoad (gameObject);

		AnalyticsSettings.PlatformSettings platformSettings = ResourceManager.GetAnalyticsSettings().GetPlatformSettingsForCurrentPlatform();
		if (platformSettings != null) {

			// Analytics is switched on only if the DevToDev singleton already exists at this
			// moment; otherwise every guarded Track method becomes a no-op for the rest of the
			// session.
			if (MonoSingleton<DevToDevSystem>.HasInstance)
				_isAnalyticsEnabled = true;
			else
				Debug.LogError("DevToDev Analytics not working!");

			MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += TrackFacebookConnect;
			MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogout += TrackFacebookDisconnect;
		}

		_appsFlyerAnalytics = GetComponent<AppsFlyerAnalytics> ();

	}

    /// <summary>
    /// Generic passthrough of any data object to DevToDev. Like most methods here, it returns
    /// immediately when analytics is disabled.
    /// </summary>
    public void TrackCustom<T>(T data)
    {
        if (AnalyticsIsDisabled()) return;
        MonoSingleton<DevToDevSystem>.Instance.Custom(data);
    }

	/// <summary>
	/// Sends the game-enter event with a snapshot of the saved balance, the friend count and the
	/// depositor status, all tied to the current level.
	/// </summary>
	public void TrackGameLoaded()
    {
        if (AnalyticsIsDisabled()) return;

		EnterParams enterParams = new EnterParams();
		enterParams.balance = new BalanceParams();
        enterParams.balance.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
		enterParams.friends = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriendsAmount();
		enterParams.isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();

		MonoSingleton<DevToDevSystem>.Instance.GameEnter(enterParams, GetLevelId());

		// Marks the user active once they are past the configured level; 0 or a negative setting
		// turns this off. Example: with the setting at 10, a load at level 11 triggers it and a
		// load at level 10 does not. Completing level 10 is handled in TrackLevelCompleted.
		int makeUserActiveLevelId = ResourceManager.GetAnalyticsSettings().makeUserActiveLevelId;
		if (makeUserActiveLevelId > 0 && GetLevelId () > makeUserActiveLevelId) {
			MonoSingleton<DevToDevSystem>.Instance.MakeUserActive ();
		}
    }

	public void TrackSynchronizationDisplayed(bool mismatch)
	{
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.SynchronizationDisplayed(mismatch);
	}

	public void TrackUnsync(SyncResultParams syncParams)
	{
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.Unsync(syncParams);
	}

	/// <summary>
	/// Records a coin spend together with the current default match-3 level and the coin balance
	/// read at call time. The balance is whatever the currency getter holds when this runs, so the
	/// order relative to the actual deduction decides whether it is the balance before or after the
	/// spend.
	/// </summary>
	public void TrackCoinsSpent(int coins, string sourceId, string category, string subCategory = null)
	{
        if (AnalyticsIsDisabled())  return;
		
		DevToDevSystem analyticsController = MonoSingleton<DevToDevSystem>.Instance;
		CoinsTxnData analyticsData = new CoinsTxnData();
		analyticsData.sourceId = sourceId;
		analyticsData.category = category;
        analyticsData.subCategory = subCategory;
		analyticsData.amount = coins;
		analyticsData.level = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();
		analyticsData.coinsBalance = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
		analyticsController.SpentCoins(analyticsData);
	}

	/// <summary>
	/// Same shape as TrackCoinsSpent, but without a subcategory, and it reports earnings; the
	/// balance is again read at call time.
	/// </summary>
	public void TrackCoinsEarned(int coins, string sourceId, string category)
	{
        if (AnalyticsIsDisabled()) return;
		
		DevToDevSystem analyticsController = MonoSingleton<DevToDevSystem>.Instance;
		CoinsTxnData analyticsData = new CoinsTxnData();
		analyticsData.sourceId = sourceId;
		analyticsData.category = category;
		analyticsData.amount = coins;
		analyticsData.level = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();
		analyticsData.coinsBalance = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
		analyticsController.EarnCoins(analyticsData);
	}

	/// <summary>
	/// Reports the list's received-coins value as one coins-earned event when it is positive, then
	/// sends one reward event per entry in rl.Rewards. This overload has no guard of its own; the
	/// methods it calls each check the enabled flag.
	/// </summary>
	public void TrackReward(RewardsList rl, string sourceId, string category)
	{
		int receivedCoins = rl.GetReceivedCoinsValue();
		if (receivedCoins > 0)
			TrackCoinsEarned(receivedCoins, sourceId, category);

		for (int i = 0; i < rl.Rewards.Count; i++)
		{
			TrackReward(rl.Rewards[i].GetAnalyticsName(), rl.Rewards[i].GetAmount(), sourceId, category);
		}
	}
    
	/// <summary>
	/// Single-reward version of the list overload: a coins-earned event when the reward yields
	/// coins, then one reward event built from its analytics name and amount.
	/// </summary>
	public void TrackReward(BaseReward br, string sourceId, string category)
	{
		int receivedCoins = br.GetReceivedCoinsValue();
		if (receivedCoins > 0)
			TrackCoinsEarned(receivedCoins, sourceId, category);

        TrackReward (br.GetAnalyticsName (), br.GetAmount (), sourceId, category);
	}
    
	/// <summary>
	/// Builds the reward record sent to DevToDev with the current level. The levelId argument is
	/// not read here; levelSourceTypeId is always set to null.
	/// </summary>
	public void TrackReward(string rewardId, int amount, string sourceId, string category, string levelId = null)
	{
        if (AnalyticsIsDisabled()) return;
		
		RewardParams rewardParams = new RewardParams();
		rewardParams.rewardId = rewardId;
		rewardParams.sourceTypeId = sourceId;
		rewardParams.category = category;
		rewardParams.levelSourceTypeId = null;
		// Non-positive amounts are reported as 1. For example, an amount of 0 or -3 becomes 1, and
		// 5 stays 5.
		rewardParams.amount = amount <= 0 ? 1 : amount;
        MonoSingleton<DevToDevSystem>.Instance.Reward(rewardParams, GetLevelId());
	}

    /// <summary>
    /// Starts the SDK side of a session. DevToDev is initialized only when this platform's settings
    /// enable it. The account-entered event, AppsFlyer start and the WebGL "Game/Play" event are
    /// sent regardless of the analytics flag. AppsFlyer requires Start to have run first.
    /// </summary>
    public void TrackGameEnter()
    {
		AnalyticsSettings.PlatformSettings platformSettings = ResourceManager.GetAnalyticsSettings().GetPlatformSettingsForCurrentPlatform();
        if (platformSettings != null && platformSettings.enabledDevToDevAnalytics) {
			MonoSingleton<DevToDevSystem>.Instance.Initialize(GameServer.Instance.GetActualId, platformSettings);
		}

		// A logged-in Facebook user is reported with the user id from the current access token;
		// otherwise with false and no id.
		if (FB.IsLoggedIn)
			MonoSingleton<DevToDevSystem>.Instance.AccountEntered (true, AccessToken.CurrentAccessToken.UserId);
		else
			MonoSingleton<DevToDevSystem>.Instance.AccountEntered (false, null);
		
		_appsFlyerAnalytics.StartAppsFlyer();
		_webglGA.TrackEvent("Game", "Play");
    }

	/// <summary>
	/// Passes the id straight to DevToDev without checking the analytics flag.
	/// </summary>
	public void SetUserId(string userId)
	{
		MonoSingleton<DevToDevSystem>.Instance.SetUserId(userId);
	}

	public void SetLevel(int level)
	{
		MonoSingleton<DevToDevSystem>.Instance.SetLevel(level);
	}

	public void UpdateUserInfo()
	{
	}


    
	[Obsolete]
    public void SendTutorialSequence(int step)
    {
    }

    /// <summary>
    /// Sends a tutorial sequence step to DevToDev. In debug mode it first logs a warning with the
    /// sequence, the step and, if given, the debug action's name and state.
    /// </summary>
    public void SendTutorialSequence(string sequenceId, int step, ScActionBase debugAction = null)
    {
        if (AnalyticsIsDisabled()) return;
		if (ResourceManager.GetGeneralSettings().DebugMode) {
			string logstr = String.Format("SEND QUEST TUTORIAL SEQUENCE {0} {1} {2}", sequenceId, step, debugAction != null ? debugAction.name+" "+debugAction.CurrentState : string.Empty);
			Debug.LogWarning (logstr);
		}
        
        MonoSingleton<DevToDevSystem>.Instance.TutorialSequence(sequenceId, step);
    }
    /// <summary>
    /// Hands the step to the TutorialSteps instance held by this controller rather than calling
    /// DevToDev directly.
    /// </summary>
    public void SendMatch3FUE(string fueKey, int index, bool isDone)
    {
        if (AnalyticsIsDisabled()) return;

        TutorialSteps.OnMatch3FUEStep(fueKey, index, isDone);
    }

    /// <summary>
    /// Reports the FUE key together with the current default match-3 level.
    /// </summary>
    public void SendMoveAfterMatch3FUE(string fueKey)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.MoveAfterMatch3FUE(MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level(), fueKey);
    }

    public void SendDailyBonusReceived(int day)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.DailyBonusReceived(day);
    }

    /// <summary>
    /// Sends the level-start event, then for default match-3 levels raises the saved highest level
    /// reached. Only a new maximum is written and sent to the game server. For example, with 5
    /// saved, starting 6 stores 6 and tracks it, while starting 4 changes nothing.
    /// </summary>
    public void TrackLevelStart(int levelId, LevelStartAnalyticsData data, ABLevelData abData)
	{
        if (AnalyticsIsDisabled()) return;

		MonoSingleton<DevToDevSystem>.Instance.PlayLevel(levelId, data, abData);

		if (data.match3Type == Match3Type.Default)
		{
			if (MonoSingleton<StorageController>.Instance.Progress.M3LevelReached < levelId)
			{
				MonoSingleton<StorageController>.Instance.Progress.M3LevelReached = levelId;
				_gsTracker.TrackLevelReached(levelId);
			}
		}
	}
	
	/// <summary>
	/// Completion path: coins and keys rewards, the full attempt record, six short attempt records
	/// and the tutorial hook. For default match-3 levels it also sends the AppsFlyer level-achieved
	/// event, the completion and progression events, and the active-user mark.
	/// </summary>
	public void TrackLevelCompleted(int levelId, LevelEndAnalyticsData data, ABLevelData abData)
	{
        if (AnalyticsIsDisabled()) return;

		string sourceId = string.Format("level_{0}", levelId.ToString());
		// A coins-earned event is sent even when coinsEarned is 0; the reward events below are
		// sent only for positive amounts.
		TrackCoinsEarned (data.coinsEarned, sourceId, "match3");
		if (data.coinsEarned > 0)
			TrackReward ("coins", data.coinsEarned, sourceId, "match3", levelId.ToString ());
		if (data.keysEarned > 0)
			TrackReward ("keys", data.keysEarned, sourceId, "match3", levelId.ToString ());
		
		MonoSingleton<DevToDevSystem>.Instance.LevelAttempts(levelId, true, data, abData);
		
		// One fresh Guid is passed to all six short attempt calls, so their records share a single
		// id for this attempt.
		Guid iId = Guid.NewGuid();
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortMain(iId, levelId, true, data, abData);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortGoal(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortBoostersUse(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortBoostersAdd(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortPurchases(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortAddition(iId, data);
	    TutorialSteps.OnLevelCompleted(levelId);

        if (data.match3Type == Match3Type.Default)
        {
			_appsFlyerAnalytics.TrackLevelAchieved(levelId);
			
			MonoSingleton<DevToDevSystem>.Instance.LevelComplete(levelId, false, abData);
			MonoSingleton<DevToDevSystem>.Instance.ProgressionEndLevel(levelId, true, data);
			
			int makeUserActiveLevelId = ResourceManager.GetAnalyticsSettings().makeUserActiveLevelId;
			// Equality here means completing exactly the configured level marks the user active.
			// Loads past that level are handled in TrackGameLoaded.
			if (levelId == makeUserActiveLevelId) {
				MonoSingleton<DevToDevSystem>.Instance.MakeUserActive ();
			}
		}
    }
    
    /// <summary>
    /// Mirrors TrackLevelCompleted with the success flag false, and without rewards, the tutorial
    /// hook or AppsFlyer. The LevelComplete call receives true here, where the completion path
    /// passes false.
    /// </summary>
    public void TrackLevelFailed(int levelId, LevelEndAnalyticsData data, ABLevelData abData)
	{
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.LevelAttempts(levelId, false, data, abData);
		
		Guid iId = Guid.NewGuid();
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortMain(iId, levelId, false, data, abData);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortGoal(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortBoostersUse(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortBoostersAdd(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortPurchases(iId, data);
		MonoSingleton<DevToDevSystem>.Instance.LevelAttemptsShortAddition(iId, data);

		if (data.match3Type == Match3Type.Default)
        {
            MonoSingleton<DevToDevSystem>.Instance.LevelComplete(levelId, true, abData);
			MonoSingleton<DevToDevSystem>.Instance.ProgressionEndLevel(levelId, false, data);
		}
    }

	/// <summary>
	/// Logs a turns refill both as an in-game purchase and as a coin spend. For example, package 2
	/// at 30 coins gives the item "TurnsRefill.2" and the source "turns_refill_2" in category
	/// "match3".
	/// </summary>
	public void TrackUseTurnsRefill(int packageIndex, int price)
	{
		string itemName = string.Format("TurnsRefill.{0}", packageIndex.ToString());
		TrackInGamePurchase(itemName, "ContinuePlaying", price);
		
		string analyticsStageId = string.Format("turns_refill_{0}", packageIndex.ToString());
		TrackCoinsSpent(price, analyticsStageId, "match3");
	}

	/// <summary>
	/// Same two-event pattern as TrackUseTurnsRefill, with fixed names for the return-lizard
	/// continue option.
	/// </summary>
	public void TrackUseReturnLizard(int price)
	{
		string itemName = "ReturnLizard";
		TrackInGamePurchase(itemName, "ContinuePlaying", price);
		
		string analyticsStageId = "return_lizard";
		TrackCoinsSpent(price, analyticsStageId, "match3");
	}

	public void TrackQuestAction(QuestParams questParams)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.QuestAction(questParams, GetLevelId());
    }

    /// <summary>
    /// Forwards the quest id, total build time, the time at which the speed-up happened and the
    /// coins spent, without transformation.
    /// </summary>
    public void TrackBuildingSpeedUp(string questId, int timeTotal, int timeWhenSpeedUpHappened, int coinsSpent)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.BuildingSpeedUp(questId, timeTotal, timeWhenSpeedUpHappened, coinsSpent);
    }

    /// <summary>
    /// This and the two methods below attach the current default match-3 level to the location
    /// event.
    /// </summary>
    public void TrackLocationUnlocked(string locationId)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.LocationUnlocked(MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level(), locationId);
    }
    
    public void TrackDayFinished(string locationId, int day)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.DayFinished(MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level(), locationId, day);
    }

    public void TrackLocationRestored(string locationId)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.LocationRestored(MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level(), locationId);
    }

    /// <summary>
    /// Forwards both the previous and new money-spent totals to the game-server tracker.
    /// </summary>
    public void TrackTotalMoneySpentChanged(float prevValue, float newValue)
    {
        if (AnalyticsIsDisabled())  return;
        
        _gsTracker.TrackTotalMoneySpentChanged(prevValue, newValue);
    }

    /// <summary>
    /// Both overloads call the game-server tracker without checking the analytics flag.
    /// </summary>
    public void TrackBecomeDepositor() {
        _gsTracker.TrackBecomeDepositor();
    }
    public void TrackBecomeDepositor(int count) {
        _gsTracker.TrackBecomeDepositor(count);
    }

    /// <summary>
    /// Sends the booster purchase three ways. The in-game purchase and coin-spend calls guard
    /// themselves, which is why the flag check comes only before the direct DevToDev call. For
    /// example, 3 of a booster named Hammer gives "Booster.Hammer" and the source
    /// "booster_hammer_3".
    /// </summary>
    public void TrackBuyPowerUp(BoosterType boosterType, int boosterPrice, int amount, bool fromMatch3 = false)
    {
        string itemName = String.Format("Booster.{0}", boosterType.ToString());
        TrackInGamePurchase(itemName, "Boosts", boosterPrice, amount);
        
        string analyticsStageId = String.Format("booster_{0}_{1}", boosterType.ToString().ToLower(), amount);
        TrackCoinsSpent(boosterPrice, analyticsStageId, "boosters");

        if (AnalyticsIsDisabled()) return;
        MonoSingleton<DevToDevSystem>.Instance.BuyBooster(boosterType, boosterPrice, amount, MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level());
	}

    public void TrackLivesRefillForCoins(int refillPrice) {
		TrackInGamePurchase ("LivesRefill", "RefillOfLives", refillPrice);
		// The spend category depends on the active scene: "match3" when the scene name is exactly
		// "Match3Scene", otherwise "location".
		TrackCoinsSpent (refillPrice, "refill_of_lives", MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene" ? "match3" : "location");
    }

    /// <summary>
    /// Reports a store purchase. A receipt that fails to parse is logged and leaves innerReceipt
    /// null, so isTestPurchase is then false; that value is only logged here. The iapParams.test
    /// flag decides what is sent.
    /// </summary>
    public void TrackIAP(UnityEngine.Purchasing.Product product, IAPParameters iapParams)
    {
        if (AnalyticsIsDisabled()) return;
		
		GoogleReceipt innerReceipt = null;
		try {
			innerReceipt = new GoogleReceipt(product.receipt);
		}
		catch (Exception e) {
			Debug.LogError("TrackAndroidPurchase parse receipt error: "+e);
		}

		bool isTestPurchase = innerReceipt != null && innerReceipt.IsTestPurchase();
		Debug.Log("IS TEST PURCHASE: "+isTestPurchase);
		// Only non-test purchases reach DevToDev (as two separate BuyIAP events, one keyed by
		// transaction and one by product with level), AppsFlyer and Facebook. Facebook receives
		// the localized price and its ISO currency code.
		if (!iapParams.test) {

			MonoSingleton<DevToDevSystem>.Instance.BuyIAP(product.transactionID, iapParams.usdPrice, product.definition.id, "USD", iapParams.coins);
			MonoSingleton<DevToDevSystem>.Instance.BuyIAP(product.definition.id, iapParams, GetLevelId());

			_appsFlyerAnalytics.TrackPurchase (product);

			Dictionary<string, object> eventParams = new Dictionary<string, object>();
			eventParams.Add("fb_level", GetLevelId());
			eventParams.Add("itemId", product.definition.id);
			FB.LogPurchase(Convert.ToSingle(product.metadata.localizedPrice), product.metadata.isoCurrencyCode);
		}

		// GuruTraff receives every non-test purchase, and test purchases too whenever the
		// environment is not Production, provided the platform settings enable it.
		if (!iapParams.test || ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production) {
			AnalyticsSettings.PlatformSettings platformSettings = ResourceManager.GetAnalyticsSettings().GetPlatformSettingsForCurrentPlatform();
			if (platformSettings != null && platformSettings.guruTraffEnabled) {
				Debug.LogFormat("GuruTraff.Purchase({0}, {1}, {2}, {3})", Convert.ToSingle(product.metadata.localizedPrice), product.metadata.isoCurrencyCode, product.definition.id, product.transactionID);
				GuruTraffSDK.GuruTraff.Purchase(Convert.ToSingle(product.metadata.localizedPrice), product.metadata.isoCurrencyCode, product.definition.id, product.transactionID);
			}
		}
    }
    
	/// <summary>
	/// Facebook-platform purchase: the FBPurchase event is sent for test and non-test purchases
	/// alike. The BuyIAP events and the Facebook purchase log, in USD with level and item
	/// parameters, are sent only for non-test ones.
	/// </summary>
	public void TrackFBPurchase(string itemName, string receipt, IAPParameters iapParams)
	{
        if (AnalyticsIsDisabled()) return;

		MonoSingleton<DevToDevSystem>.Instance.FBPurchase(itemName, receipt, iapParams.usdPrice, iapParams.test, iapParams.coins);
		if (!iapParams.test) {
			MonoSingleton<DevToDevSystem>.Instance.BuyIAP(receipt, iapParams.usdPrice, itemName, "USD", iapParams.coins);
			MonoSingleton<DevToDevSystem>.Instance.BuyIAP(itemName, iapParams, GetLevelId());

            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("fb_level", GetLevelId());
			eventParams.Add("itemId", itemName);
            FB.LogPurchase(iapParams.usdPrice, "USD", eventParams);
		}
	}

	/// <summary>
	/// Sends only the amount, unlike TrackCoinsEarned, which attaches source, level and balance.
	/// </summary>
	public void TrackEarnCoins(int amount)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.EarnCoins(amount);
    }

    /// <summary>
    /// Every in-game purchase is recorded with the currency label "Coins". purchaseAmount defaults
    /// to 1.
    /// </summary>
    public void TrackInGamePurchase(string itemName, string purchaseType, int coinsAmount, int purchaseAmount = 1)
    {
        if (AnalyticsIsDisabled()) return;

		MonoSingleton<DevToDevSystem>.Instance.InGamePurchase(itemName, purchaseType, coinsAmount, "Coins", purchaseAmount);
    }

	/// <summary>
	/// Only the view count reaches the game-server tracker; adLocation is not used, and the
	/// analytics flag is not checked.
	/// </summary>
	public void TrackWatchAd(AdLocation adLocation, int views)
	{
		_gsTracker.TrackRewardedViedoWatched(views);
	}

    public void TrackAd(AdParams adParams)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.Ad(adParams, GetLevelId());
    }
    
	public void TrackAdClose(AdParams adParams)
	{
		if (AnalyticsIsDisabled()) return;

		MonoSingleton<DevToDevSystem>.Instance.AdClosed(adParams, GetLevelId());
	}

    /// <summary>
    /// Registered in Start as the Facebook login handler. It reports only a successful login made
    /// after the game has started, using the user id from the current access token.
    /// </summary>
    public void TrackFacebookConnect(bool sucess)
    {
        if (AnalyticsIsDisabled()) return;
		if (sucess && MonoSingleton<GameController>.HasInstance && MonoSingleton<GameController>.Instance.GameStarted)
			MonoSingleton<DevToDevSystem>.Instance.ConnectToFacebook(GetLevelId(), AccessToken.CurrentAccessToken.UserId);
    }

	/// <summary>
	/// Registered in Start as the Facebook logout handler.
	/// </summary>
	public void TrackFacebookDisconnect()
	{
        if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.FacebookDisconnect(GetLevelId());
	}

	/// <summary>
	/// Sends an invite event with the saved balance, hearts and depositor status. When all friends
	/// were invited, the server event is sent only the first time, guarded by the saved
	/// AllFriendsInvited flag.
	/// </summary>
	public void TrackFriendsInvite(InvitationType type, bool allFriends, int friendsCount) 
	{
		if (AnalyticsIsDisabled()) return;
		
		var invitationParameters = new InviteParams();
		invitationParameters.type = type;
		invitationParameters.amount = friendsCount;
		invitationParameters.balanceParams = new BalanceParams();
		invitationParameters.balanceParams.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
		invitationParameters.lives = MonoSingleton<StorageController>.Instance.SavesData.Progress.Hearts;
		invitationParameters.isDepositor = IsDepositor();

		MonoSingleton<DevToDevSystem>.Instance.Invite(invitationParameters, GetLevelId());

		var invitationHistory = MonoSingleton<StorageController>.Instance.InvitationHistory;
		if (allFriends && !invitationHistory.AllFriendsInvited) {
			invitationHistory.AllFriendsInvited = true;
			_gsTracker.TrackAllFriendsInvited();
		}
    }

	public void TrackNewFriendsInvited(int prevAmount, int currentAmount) {
		if (AnalyticsIsDisabled()) return;
		_gsTracker.TrackFriendsInvite(prevAmount, currentAmount);
	}

    /// <summary>
    /// Builds a lives request from the saved balance, the depositor status, the current hearts and
    /// the selected versus total friend counts. TrackSendHearts below builds the same record for
    /// the send event.
    /// </summary>
    public void TrackRequestHearts(int friendsSelected, int totalFriends)
	{
        if (AnalyticsIsDisabled()) return;

		LivesRequestParams requestParams = new LivesRequestParams();
		requestParams.balance = new BalanceParams();
        requestParams.balance.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
		requestParams.isDepositor = IsDepositor();
		requestParams.livesBalance = MonoSingleton<GameController>.Instance.GetHearts();
		requestParams.selected = friendsSelected;
		requestParams.friends = totalFriends;
		
        MonoSingleton<DevToDevSystem>.Instance.AskForLives(requestParams, GetLevelId());
	}

	public void TrackSendHearts(int friendsSelected, int totalFriends)
	{
        if (AnalyticsIsDisabled()) return;
		
		LivesRequestParams requestParams = new LivesRequestParams();
		requestParams.balance = new BalanceParams();
        requestParams.balance.FillParams(MonoSingleton<StorageController>.Instance.SavesData);
		requestParams.isDepositor = IsDepositor();
		requestParams.livesBalance = MonoSingleton<GameController>.Instance.GetHearts();
		requestParams.selected = friendsSelected;
		requestParams.friends = totalFriends;
		
        MonoSingleton<DevToDevSystem>.Instance.SendLives(requestParams, GetLevelId());
	}

    public void TrackRateApp(RateUsLocation location, int stars, bool storeProceed)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.RateApp(location, stars, storeProceed);
	}

	public void TrackShare(SocialShareType type, string id, bool success)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.Share (type, id, success);
	}

	public void TrackChallangeLevelCompleted(string challangeLevelId, int indexInLevelList)
	{
		if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.ChallengeLevelCompleted(challangeLevelId, indexInLevelList);
	}

    public void TrackChallengeStarted(DailyChallenge dch, int levelNumber)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.ChallengeStarted(dch, levelNumber);
    }

    /// <summary>
    /// A completed challenge is also reported to the game server as a daily event achieved; a
    /// failure is not.
    /// </summary>
    public void TrackChallengeCompleted(DailyChallenge dch, int levelNumber, int failsCount)
    {
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.ChallengeCompleted(dch, levelNumber, failsCount);
        _gsTracker.TrackDailyEventAchieved();
    }
    
	/// <summary>
	/// Reuses DevToDev's ChallengeCompleted with an extra failedId argument rather than a separate
	/// failure call.
	/// </summary>
	public void TrackChallengeFailed(DailyChallenge dch, int levelNumber, int failsCount, int failedId)
	{
		if (AnalyticsIsDisabled()) return;

		MonoSingleton<DevToDevSystem>.Instance.ChallengeCompleted(dch, levelNumber, failsCount, failedId);
	}

	public void TrackChallangeSkinUnlocked(string skinId)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengeSkinUnlocked(skinId);
	}

	public void TrackChallangeSkinUsed(string skinId)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengeSkinUsed(skinId);
	}

	public void TrackChallangePetUnlocked(string petId)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengePetUnlocked(petId);
	}

	public void TrackChallangePetUsed(string petId)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengePetUsed(petId);
	}

	public void TrackChallangePetFed(string petId, int amountOfTimes)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengePetFed(petId, amountOfTimes);
	}

	public void TrackChallangePetReward(BaseReward reward)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.ChallengePetReward(reward.GetAnalyticsName(), reward.GetAmount());
	}

	/// <summary>
	/// Forwards to the game-server tracker; the methods below through TrackNewSignIn do the same.
	/// </summary>
	public void TrackMilestoneSeconds(int value)
	{
		if (AnalyticsIsDisabled()) return;
		
		_gsTracker.TrackMilestoneSeconds(value);
	}

	public void TrackRetention(int days)
    {
        if (AnalyticsIsDisabled()) return;

		_gsTracker.TrackRetention(days);
    }
    
    public void TrackNewSignIn(int signInCount)
    {
        if (AnalyticsIsDisabled()) return;

		_gsTracker.TrackNewSignIn(signInCount);
    }

	/// <summary>
	/// Reports the shop opening at most once per default match-3 level. The saved MyShopOpenLevel
	/// is raised to the current level before the event is sent. For example, with 7 saved, opening
	/// at level 9 stores 9 and reports it along with any available quest id; opening again at level
	/// 9 reports nothing.
	/// </summary>
	public void TrackOpenShopTab()
	{
        if (AnalyticsIsDisabled()) return;

        if (MonoSingleton<StorageController>.Instance.SavesData.CollectionBlock.MyShopOpenLevel < MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level())
		{
			MonoSingleton<StorageController>.Instance.SavesData.CollectionBlock.MyShopOpenLevel = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();
            Quest q = MonoSingleton<QuestSystem>.Instance.GetAnyAvailableQuest();
			MonoSingleton<DevToDevSystem>.Instance.MyShopOpened(MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level(), q == null ? null : q.Id);
		}
	}

	public void TrackShopPurchase(ShopParams shopParams)
	{
        if (AnalyticsIsDisabled()) return;
        
		MonoSingleton<DevToDevSystem>.Instance.ShopPurchase(shopParams);
	}

	/// <summary>
	/// These plant handlers log an error and send nothing.
	/// </summary>
	public void OnPlantUnlocked(PlantElement plant)
	{
		Debug.LogError ("Method is deprecated OnPlantUnlocked");
	}

	public void OnPlantWatered(PlantElement plant)
	{
		Debug.LogError ("Method is deprecated OnPlantWatered");
	}

	public void OnPlantGaveReward(BaseReward reward)
	{
		Debug.LogError ("Method is deprecated OnPlantWatered");
	}

	public void OnOpenRouletteWindow(Roulette r)
	{
        if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.OpenRouletteWindow(r);
	}

	/// <summary>
	/// One chest result produces two DevToDev events: a roulette play built from its roulette,
	/// sector and spins, and a chest play.
	/// </summary>
	public void OnPlayRoulette(ChestParams chestParams)
	{
        if (AnalyticsIsDisabled()) return;
        
        MonoSingleton<DevToDevSystem>.Instance.PlayRoulette(chestParams.roulette, chestParams.sector, chestParams.spinsUsed);
		MonoSingleton<DevToDevSystem>.Instance.PlayChest(chestParams);
	}

	public void OnPlayRoulette(Roulette r, RouletteSector s, int spinsUsed)
	{
        if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.PlayRoulette(r, s, spinsUsed);
	}

	/// <summary>
	/// The tournament methods below call DevToDev without checking the analytics flag.
	/// </summary>
	public void TrackTournamentResult(TournamentResultData data)
	{
		MonoSingleton<DevToDevSystem>.Instance.TournamentResult(data);
	}

	public void TrackTournamentScore(int levelId, LevelEndAnalyticsData data, ABLevelData abData, TournamentScoreData tsd)
	{
		MonoSingleton<DevToDevSystem>.Instance.TournamentScore(levelId, data, abData, tsd);
	}


	public void TrackTournamentScreen(string screenName)
	{
		MonoSingleton<DevToDevSystem>.Instance.TournamentScreen(screenName, GetLevelId());
	}

	public void TrackTournamentClickOn(string screenName)
	{
		MonoSingleton<DevToDevSystem>.Instance.TournamentClickOn(screenName, GetLevelId());
	}
	
	public void TrackTournamentTutorialSequence(int stepId)
	{
		MonoSingleton<DevToDevSystem>.Instance.TournamentTutorSequence(stepId);
	}

	public void StartBundleLoading(BundlesLoadingParams bundlesLoadingParams)
	{
		if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.StartBundleLoading(bundlesLoadingParams);
	}

	public void TryAgainBundlesLoading()
	{
		if (AnalyticsIsDisabled()) return;
		MonoSingleton<DevToDevSystem>.Instance.TryAgainBundlesLoading();
	}

	/// <summary>
	/// Wraps a quest start paid with the given amount as a friendies action with source type
	/// "quest" and the quest id as source.
	/// </summary>
	public void TrackQuestByFrendiesStarted(string questId, int frendies)
	{
		if (AnalyticsIsDisabled()) return;
		
		FriendiesActionParams actionParams = new FriendiesActionParams();
		actionParams.amount = frendies;
		actionParams.sourceParams.sourceTypeId = "quest";
		actionParams.sourceParams.sourceId = questId;
		
		TrackFriendiesAction(actionParams);
	}

	/// <summary>
	/// Marks the action as received, with source type "friends" and the referral id as source.
	/// </summary>
	public void TrackFrendiesForFriendsReceived(int frendiesAmount, string referalId)
	{
		if (AnalyticsIsDisabled()) return;
		FriendiesActionParams actionParams = new FriendiesActionParams();
		actionParams.isReceived = true;
		actionParams.amount = frendiesAmount;
		actionParams.sourceParams.sourceTypeId = "friends";
		actionParams.sourceParams.sourceId = referalId;
		
		TrackFriendiesAction(actionParams);
	}


	[Obsolete("Use TrackFrendiesForFriendsReceived instead")]
	public void FrendiesForFriendsReceived(int friendsAmount, int frendiesAmount)
	{

	}

	/// <summary>
	/// All friendies actions funnel through here. Its flag check repeats the callers' own checks.
	/// </summary>
	private void TrackFriendiesAction(FriendiesActionParams actionParams)
	{
		if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.FriendiesAction(actionParams);
	}

	public void TrackInvitationFriends(InvitationFriendsParams invitationFriendsParams)
	{
		if (AnalyticsIsDisabled()) return;
		
		MonoSingleton<DevToDevSystem>.Instance.InvitationFriends(invitationFriendsParams);
	}

	public void TrackInvitationAction(InvitationActionParams.InvitationActionType actionId, string sentBy = null)
	{
		if (AnalyticsIsDisabled()) return;

		InvitationActionParams invitationParams = new InvitationActionParams();
		invitationParams.actionId = actionId;
		invitationParams.invitationSendBy = sentBy;

		MonoSingleton<DevToDevSystem>.Instance.InvitationAction(invitationParams);
	}

	private void OnUpdateRequired()
	{
		Debug.Log("Update required!");
	}

	public void TrackInviteReceived(string deepLink)
	{
		MonoSingleton<DevToDevSystem>.Instance.InviteReceived(deepLink);
	}
	
	/// <summary>
	/// Reports a successfully received push token, then refreshes the push availability state.
	/// </summary>
	public void TrackPNToken(string token)
	{
        MonoSingleton<DevToDevSystem>.Instance.PushTokenReceived(true, token, null);
		TrackPNAvailability ();
		Debug.Log("Received Registration Token: " + token);
	}

	/// <summary>
	/// Reports the failure with no token and the error text.
	/// </summary>
	public void TrackPNTokenError(string error)
	{
		MonoSingleton<DevToDevSystem>.Instance.PushTokenReceived(false, null, error);
	}

	public void TrackPNPopup(bool isEnabled)
	{
		if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.PushPopup(isEnabled, GetLevelId(), IsDepositor());
	}

	public void TrackPN(string rewardToken)
	{
        if (AnalyticsIsDisabled()) return;

        MonoSingleton<DevToDevSystem>.Instance.PushNotificationReceived(rewardToken);
	}

	/// <summary>
	/// Availability is reported only once it is known: Enabled is sent as true, any other known
	/// value as false, and Unknown sends nothing.
	/// </summary>
	public void TrackPNAvailability () {
		var availability = MonoSingleton<RemoteNotifications>.Instance.GetPushesAvailability ();
		if (availability != RemoteNotifications.PushNotificationsAvailability.Unknown) {
			MonoSingleton<DevToDevSystem>.Instance.PushNotificationsAvailability (availability == RemoteNotifications.PushNotificationsAvailability.Enabled);
		}
	}
	/// <summary>
	/// Rate-limits memory-warning reports by the configured cooldown in seconds, while still
	/// counting every warning. For example, with a 60 s cooldown, warnings at 10 s, 30 s and 75 s
	/// report at 10 s with a count of 1, skip 30 s, and report at 75 s with a count of 3, since 75
	/// &gt; 10 + 60.
	/// </summary>
	public void TrackMemoryWarningReceived()
	{
		_memoryWarningAmount++;
		int memoryWarningCooldown = ResourceManager.GetAnalyticsSettings().GetMemoryWarningCooldown();
		if (Time.time > _lastMemoryWarningTime + memoryWarningCooldown) {
			_lastMemoryWarningTime = Time.time;
			
			// Level and location fall back to 0 when storage or save data is missing, or when
			// there is no current chapter, so the report can still be sent.
			int m3Level = 0;
			int questLocationId = 0;
			if (MonoSingleton<StorageController>.HasInstance && MonoSingleton<StorageController>.Instance.SavesData != null) {
				m3Level = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
				if (MonoSingleton<QuestSystem>.HasInstance) {
					Chapter chapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter();
					if (chapter != null) {
						questLocationId = chapter.LocationIndex;
					}
				}
			}
			
			MonoSingleton<DevToDevSystem>.Instance.MemoryWarningReceived(_memoryWarningAmount, m3Level, null, questLocationId);
		}
	}

    public void TrackLevelFeedback(int level, int stars)
    {
        MonoSingleton<DevToDevSystem>.Instance.LevelFeedback(level, stars);
    }

    public void TrackCustomizeLocation(CustomizeLocationParams locationParams)
    {
        if (AnalyticsIsDisabled()) return;
        MonoSingleton<DevToDevSystem>.Instance.CustomizeLocation(locationParams);
    }

    /// <summary>
    /// Builds customize-location parameters from a shop element: its category string, its element
    /// name as item and its skin id as the selected item. The coins spent default to 0.
    /// </summary>
    public void TrackCustomizeLocation(ShopElement shopElement, SourceParameters sourceParams, int coins = 0)
    {
        if (AnalyticsIsDisabled()) return;
        CustomizeLocationParams locationParams = new CustomizeLocationParams();
        locationParams.sourceParams = sourceParams;
        locationParams.customType = GetCustomTypeByShopElement(shopElement);
        locationParams.itemId = shopElement.ElementName;
        locationParams.selectedItemId = shopElement.SkinId;
        locationParams.coinsSpent = coins;
        TrackCustomizeLocation(locationParams);
    }

    /// <summary>
    /// Maps pets and pet skins to "animals", character skins to "skins" and buildings and building
    /// skins to "buildings". Any other element type gives "none".
    /// </summary>
    private string GetCustomTypeByShopElement(ShopElement shopElement)
    {
        switch (shopElement.shopElementType)
        {
            case ShopElementType.Pet:
            case ShopElementType.PetSkin:
                return "animals";
            case ShopElementType.CharacterSkin:
                return "skins";
            case ShopElementType.Building:
            case ShopElementType.BuildingSkin:
                return "buildings";
        }
        return "none";
    }

    private bool AnalyticsIsDisabled() {
        return !_isAnalyticsEnabled;
    }

    /// <summary>
    /// The level attached to most events: the current level of the default match-3 type, read fresh
    /// on each call.
    /// </summary>
    private int GetLevelId()
    {
	    return MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();
    }

	private bool IsDepositor ()
	{
		return MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
	}

    private void RequestCallback(WWW www)
    {
        if (string.IsNullOrEmpty(www.text) && ResourceManager.GetGeneralSettings().DebugMode)
            Debug.LogError("AnalyticsController::RequestCallback error " + www.error);
    }
}
