/*
 * Collects game analytics and sends each event to the DevToDev SDK and, when enabled, to the
 * BackOffice SDK, as a singleton MonoBehaviour. Most public methods get a fresh sender from
 * GetEventSender, add named parameters and call Send with a filter that can skip one of the two
 * back ends; a few call the native DevToDev or BackOffice APIs directly. Until Initialize runs,
 * the sender factory is null, so events are buffered as AnalyticsDelayedEvent records and replayed
 * once the SDKs are set up. A deep link that arrives before BackOffice has been opened is held and
 * applied at the end of Initialize, and the user id reaches BackOffice only after AppOpen.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;

public class DevToDevSystem : MonoSingleton<DevToDevSystem>
{
    /// <summary>
    /// Format for one parameter line in LogParams; a pair named Level with value 5 becomes
    /// "Level:5" followed by a newline.
    /// </summary>
    const string LOG_FORMAT_PARAM = "{0}:{1}\n";
    /// <summary>
    /// Wraps the event name and the accumulated parameter lines into a single debug log message.
    /// </summary>
    const string LOG_FORMAT_EVENT = "[BackofficeJanes]: {0}:\n{1}";

    /// <summary>
    /// Events recorded before Initialize sets _eventSenderGetter; the delayed sender built in
    /// GetEventSender fills it, and SendDelayedEvents reads it back.
    /// </summary>
    readonly List<AnalyticsDelayedEvent> _delayedEvents = new List<AnalyticsDelayedEvent>();
    /// <summary>
    /// Turns the typed payloads passed to Custom into parameters on whatever sender GetEventSender
    /// returns.
    /// </summary>
    readonly IAnalyticsEventProcessor _eventsProcessor = new DtdAnalyticsEventProcessor();

    /// <summary>
    /// Pulls the utm_campaign value out of a deep link: the key must follow ? or &amp;, and the
    /// capture runs up to the next &amp; or the end, so "?a=1&amp;utm_campaign=spring&amp;b=2"
    /// yields "spring".
    /// </summary>
    readonly Regex _regex = new Regex("[&?]utm_campaign=([^&]+)");
    /// <summary>
    /// Set only by Initialize when the settings enable the new BackOffice analytics; BuyIAP reads
    /// it to decide whether to report the purchase to BackOffice as well.
    /// </summary>
    bool _newBackOfficeEnabled;
    /// <summary>
    /// Null until Initialize. After that it is a factory that builds a new sender per event: either
    /// DevToDev alone or a composite of DevToDev and BackOffice.
    /// </summary>
    Func<IAnalyticsCustomEventsSender> _eventSenderGetter;

    /// <summary>
    /// Becomes true right after BackOffice.AppOpen in Initialize; SetUserId and InviteReceived
    /// check it so they don't touch BackOffice before it has been opened.
    /// </summary>
    bool _isAppOpen;
    /// <summary>
    /// Deep link received while _isAppOpen was false, kept so Initialize can pass it to
    /// InviteReceived once BackOffice is open.
    /// </summary>
    string _deepLink;

    /// <summary>
    /// Returns a new sender for each event, so parameters added for one event never carry over to
    /// the next. Before Initialize, the returned sender sends nothing; it only appends an
    /// AnalyticsDelayedEvent to _delayedEvents.
    /// </summary>
    private IAnalyticsCustomEventsSender GetEventSender()
    {
        if(_eventSenderGetter == null)
            return new AnalyticsDelayedEventSender(x => _delayedEvents.Add(x));

        return _eventSenderGetter();
    }

    void SendDelayedEvents()
    {
        // Replaying needs the real sender factory. If this is called before Initialize has set it,
        // the method logs an error and leaves the buffer untouched.
        if(_eventSenderGetter == null)
        {
            Debug.LogError("Smth went wrong!");
            return;
        }

        // Each buffered event gets its own fresh sender. Its string, int and float parameters are
        // re-added in that group order, so the order of parameters within an event can differ from
        // the original calls. A null dictionary simply adds nothing.
        for(int i = 0; i < _delayedEvents.Count; ++i)
        {
            var delayedEvent = _delayedEvents[i];
            var es = GetEventSender();
            if(delayedEvent.DictStrings != null)
            {
                foreach(var pair in delayedEvent.DictStrings)
                    es.AddParam(pair.Key, pair.Value);
            }

            if(delayedEvent.DictInts != null)
            {
                foreach(var pair in delayedEvent.DictInts)
                    es.AddParam(pair.Key, pair.Value);
            }

            if(delayedEvent.DictFloats != null)
            {
                foreach(var pair in delayedEvent.DictFloats)
                    es.AddParam(pair.Key, pair.Value);
            }

            // Replayed events are sent with AnalyticsSenderFilter.None, whatever filter the
            // original call used.
            es.Send(delayedEvent.EventName, AnalyticsSenderFilter.None);
        }
    }

    /// <summary>
    /// Debug-only dump of the BackOffice level-attempt parameters; nothing is built unless
    /// DebugMode is on.
    /// </summary>
    private void LogParams(string eventName, BackOfficeSDK.CustomParams cep)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            var sb = new StringBuilder();
            // The long, double and string maps are printed one after another, each pair on its own
            // "key:value" line.
            foreach(var pair in cep.MapLong)
                sb.AppendFormat(LOG_FORMAT_PARAM, pair.Key, pair.Value);

            foreach(var pair in cep.MapDouble)
                sb.AppendFormat(LOG_FORMAT_PARAM, pair.Key, pair.Value);

            foreach(var pair in cep.MapString)
                sb.AppendFormat(LOG_FORMAT_PARAM, pair.Key, string.IsNullOrEmpty(pair.Value) ? "none" : pair.Value);

            var message = string.Format(LOG_FORMAT_EVENT, eventName, sb);
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Must run before events can reach any SDK. It picks the sender factory, opens BackOffice,
    /// sets the user id and initializes DevToDev. Only then does it flush the events buffered so
    /// far, followed by the install referrer and any pending deep link.
    /// </summary>
    public void Initialize(string userId, AnalyticsSettings.PlatformSettings ps)
    {
        if (ps.enableDevToDevLogs)
        {
            DevToDev.Analytics.SetActiveLog(true);
        }

        // With the new BackOffice enabled, every sender is a composite, so one Send call feeds
        // both DevToDev and BackOffice. BoEventSender receives the DebugMode flag as it stands
        // when each sender is built.
        if (ps.enabledNewBackOfficeAnalytics)
        {
            _newBackOfficeEnabled = true;
            _eventSenderGetter = () =>
            {
                return new CompositeEventSender(new DtdEventSender(),
                    new BoEventSender(ResourceManager.GetGeneralSettings().DebugMode));
            };

            if (ps.enableNewBackOfficeLogs)
            {
                BackOfficeSDK.BackOffice.LogEnable = true;
            }
        }
        else
        {
            // Without the new BackOffice, custom events go to DevToDev only, although
            // BackOffice.AppOpen below is still called.
            _eventSenderGetter = () => new DtdEventSender();
        }

        // Any environment other than Production opens BackOffice with the test app id, so
        // development builds report under a separate id.
        BackOfficeSDK.BackOffice.AppOpen((ResourceManager.GetGeneralSettings().environment !=
                                          GeneralSettings.Environment.Production)
            ? ps.newBackOfficeTestAppId
            : ps.newBackOfficeAppId);

        // Set before SetUserId so that the call just below also assigns BackOffice.GameUserId.
        _isAppOpen = true;

        SetUserId(userId);

        // DevToDev is initialized before the buffered events are replayed, so SendDelayedEvents
        // sends through a configured SDK.
        DevToDev.Analytics.Initialize(ps.devToDevKey, ps.devToDevSecret);
        SendDelayedEvents();

        // The install referrer is forwarded to BackOffice only when AppUtils returns a non-empty
        // value.
        string referrer = AppUtils.GetInstallReferrer();
        if (!string.IsNullOrEmpty(referrer))
        {
            BackOfficeSDK.BackOffice.Referrer = referrer;
        }

        // A deep link that arrived before AppOpen is processed now, since _isAppOpen is true at
        // this point.
        if (!string.IsNullOrEmpty(_deepLink))
        {
            InviteReceived(_deepLink);
        }
    }

    /// <summary>
    /// Null or empty ids are ignored. Before Initialize only DevToDev's UserId is set; Initialize
    /// calls this method again after AppOpen so BackOffice also receives the id.
    /// </summary>
    public void SetUserId(string userId)
    {
        if (!string.IsNullOrEmpty(userId))
        {
            DevToDev.Analytics.UserId = userId;
            if (_isAppOpen)
                BackOfficeSDK.BackOffice.GameUserId = userId;
        }
    }

    public void SetLevel(int level)
    {
        // Passed straight to DevToDev; nothing goes to BackOffice here.
        DevToDev.Analytics.CurrentLevel(level);
    }

    /// <summary>
    /// Generic entry point. The processor decides the event name and parameters for payload type T,
    /// and the sender comes from GetEventSender, so before Initialize this event is buffered like
    /// any other.
    /// </summary>
    public void Custom<T>(T data)
    {
        var es = GetEventSender();
        _eventsProcessor.ProcessEvent(es, data);
    }

    public void NewAccount(string userId)
    {
        var es = GetEventSender();
        // A null device id is reported as the string "none".
        es.AddParam("device_id", AppUtils.GetDeviceId() ?? "none");
        es.AddParam("ingame_userid", userId);
        es.AddParam("platform_id", AnalyticsConstants.GetPlatformType());
        es.Send("new_account", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Sends the "balance" event. Currency and booster balances become parameters numbered from 1,
    /// so two currencies yield cur_bal1 and cur_bal2.
    /// </summary>
    public void GameEnter(EnterParams enterParams, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("level_id", levelId);
        for (int i = 0; i < enterParams.balance.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("cur_bal{0}", i + 1), enterParams.balance.CurrencyBalance[i]);
        }
        for (int i = 0; i < enterParams.balance.BoosterBalance.Count; i++)
        {
            es.AddParam(string.Format("booster_{0}", i + 1), enterParams.balance.BoosterBalance[i]);
        }
        es.AddParam("friends", enterParams.friends);
        es.AddParam("is_depositor", enterParams.isDepositor? 1 : 0);
        es.Send("balance", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// For Facebook logins, the AccountEntered event is followed by a separate Connect To Facebook
    /// At Start event carrying the given id.
    /// </summary>
    public void AccountEntered(bool isFB, string fbId = null)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Account Entered");
        }

        var es = GetEventSender();
        es.AddParam(" Type", AnalyticsConstants.GetPlatformType());
        es.AddParam("DeviceId", AppUtils.GetDeviceId() ?? "none");
        es.Send("AccountEntered", AnalyticsSenderFilter.None);
        if(isFB)
            ConnectToFacebookAtStart(fbId);
    }

    public void SynchronizationDisplayed(bool mismatch)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Sync displayed");
        }

        var es = GetEventSender();
        // Only the event name depends on mismatch; no parameters are attached.
        es.Send(mismatch ? "Mismatch displayed" : "Synchronization Displayed", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Compares the chosen saves with the previous ones and sends up to two events, one for level
    /// and one for coins. A value that didn't change produces no event, so equal level and coins
    /// send nothing. For example, current level 10 against previous 12, with more coins than
    /// before, sends the lower-level and higher-coins events.
    /// </summary>
    public void SynchronizationResult(bool mismatch, SavesMainData prevSavesData, SavesMainData currentSavesData)
    {
        var es = GetEventSender();
        if(currentSavesData.level < prevSavesData.level)
            es.Send(mismatch ? "Mismatch lower level selected" : "Sync lower level selected", AnalyticsSenderFilter.None);
        else if(currentSavesData.level > prevSavesData.level)
            es.Send(mismatch ? "Mismatch higher level selected" : "Sync higher level selected", AnalyticsSenderFilter.None);

        if(currentSavesData.coins < prevSavesData.coins)
            es.Send(mismatch ? "Mismatch lower coins selected" : "Sync lower coins selected", AnalyticsSenderFilter.None);
        else if(currentSavesData.coins > prevSavesData.coins)
            es.Send(mismatch ? "Mismatch higher coins selected" : "Sync higher coins selected", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Reports how a save conflict was resolved, with both old and new progress. The currency lists
    /// are numbered from 1 and may differ in length.
    /// </summary>
    public void Unsync(SyncResultParams syncResParams)
    {
        var es = GetEventSender();
        es.AddParam("level_new", syncResParams.levelNew);
        es.AddParam("level_last", syncResParams.levelOld);

        for (int i = 0; i < syncResParams.balanceNew.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("currency{0}_new", i + 1), syncResParams.balanceNew.CurrencyBalance[i]);
        }
        for (int i = 0; i < syncResParams.balanceOld.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("cyrrency{0}_last", i + 1), syncResParams.balanceOld.CurrencyBalance[i]);
        }

        // Compares only the first currency entry, so both balances must hold at least one. For
        // example, 120 new against 100 old gives "higher", and equal values give "equal".
        es.AddParam("unsync_coins", syncResParams.balanceNew.CurrencyBalance[0] > syncResParams.balanceOld.CurrencyBalance[0] ? "higher" : syncResParams.balanceNew.CurrencyBalance[0] < syncResParams.balanceOld.CurrencyBalance[0] ? "lower" : "equal");
        // Same three-way comparison for the level: new above old gives "higher", below gives
        // "lower", otherwise "equal".
        es.AddParam("unsync_level_main", syncResParams.levelNew > syncResParams.levelOld ? "higher" : syncResParams.levelNew < syncResParams.levelOld ? "lower" : "equal");

        es.AddParam("is_depositor", syncResParams.isDepositor? 1 : 0);
        // isServer selects "server" or "local" for type, and isPopup selects "popup" or "auto" for
        // auto_sync.
        es.AddParam("type", syncResParams.isServer? "server" : "local");
        es.AddParam("auto_sync", syncResParams.isPopup? "popup" : "auto");
        es.Send("unsync", AnalyticsSenderFilter.None);
    }

    public void TutorialSequence(string sequenceId, int step)
    {
        var es = GetEventSender();
        es.AddParam("branch", sequenceId);
        es.AddParam("tutorial_step_id", step);
        // For the "devtodev" sequence, the custom event skips DevToDev because that step is
        // reported through the native tutorial call below. Every other sequence is sent with no
        // filter.
        es.Send("tutor_seq", "devtodev".Equals(sequenceId) ? AnalyticsSenderFilter.IgnoreDevToDev : AnalyticsSenderFilter.None);

        // Only the "devtodev" branch feeds DevToDev's built-in tutorial tracking.
        if("devtodev".Equals(sequenceId))
        {
            DevToDev.Analytics.Tutorial(step);
        }
    }

    public void MoveAfterMatch3FUE(int level, string fueKey)
    {
        var es = GetEventSender();
        // The three parts are joined by spaces, so level 12 and key "swap" give the step id "12
        // swap MoveAfterFUE".
        es.AddParam("StepId", string.Format("{0} {1} {2}", level, fueKey, "MoveAfterFUE"));
        es.Send("Match3FUE", AnalyticsSenderFilter.None);
    }

    public void DailyBonusReceived(int day)
    {
        var es = GetEventSender();
        es.AddParam("RewardId", day);
        es.Send("DailyBonusReceived", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Extracts the campaign tracker id from a deep link and hands it to BackOffice. Before
    /// Initialize has opened BackOffice, the link is only stored in _deepLink, replacing any
    /// earlier one, and is processed later.
    /// </summary>
    public void InviteReceived(string deepLink)
    {
        if (_isAppOpen)
        {
            // A null link, or one without a utm_campaign parameter, is only logged and changes
            // nothing.
            if (deepLink == null)
            {
                Debug.Log("BackOffice Set Tracker Id NULL");
                return;
            }
            
            Match match = _regex.Match(deepLink);
            if (!match.Success)
            {
                Debug.Log("BackOffice Set Tracker Id " + deepLink);
                return;
            }
            
            // Group 1 is the campaign value without the key, for example "spring" for
            // "&utm_campaign=spring".
            string trackerId = match.Groups[1].Value;

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log("BackOffice Set Tracker Id " + deepLink + " / " + trackerId);
            }

            BackOfficeSDK.BackOffice.TrackerId = trackerId;
        }
        else
        {
            _deepLink = deepLink;   
        }
    }

    /// <summary>
    /// Optional context is added only when it is meaningful: level and locationIndex only above
    /// zero, quest only when non-null.
    /// </summary>
    public void MemoryWarningReceived(int warningsAmount, int level = 0, string quest = null, int locationIndex = 0)
    {
        var es = GetEventSender();
        es.AddParam("Amount", warningsAmount);
        if(level > 0)
        {
            es.AddParam("Level", level);
        }

        if(quest != null)
        {
            es.AddParam("QuestID", quest);
        }

        // Seconds since the app started, truncated to an int.
        es.AddParam("SessionTime", (int)Time.time);
        if(locationIndex > 0)
        {
            es.AddParam("Location", locationIndex);
        }

        // The active scene name is read at the time of the call, recording where the warning was
        // received.
        es.AddParam("SceneName", SceneManager.GetActiveScene().name);
        es.Send("MemoryWarningReceived", AnalyticsSenderFilter.None);
    }

    public void LevelFeedback(int level, int stars)
    {
        var es = GetEventSender();
        es.AddParam("Level", level);
        es.AddParam("Stars", stars);
        es.Send("LevelFeedback", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// A null levelSourceTypeId is reported as "none"; the other reward fields are passed through
    /// unchanged.
    /// </summary>
    public void Reward(RewardParams rewardParams, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("reward_id", rewardParams.rewardId);
        es.AddParam("category", rewardParams.category);
        es.AddParam("source_type_id", rewardParams.sourceTypeId);
        es.AddParam("level_source_type_id", rewardParams.levelSourceTypeId ?? "none");
        es.AddParam("amount", rewardParams.amount);
        es.AddParam("level_id", levelId);
        es.Send("reward", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// An event with no parameters.
    /// </summary>
    public void MakeUserActive()
    {
        var es = GetEventSender();
        es.Send("make_user_active", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// The three currencies spent are sent as cur_spent1, cur_spent2 and cur_spent3, for coins,
    /// friendies and keys.
    /// </summary>
    public void CustomizeLocation(CustomizeLocationParams customizeParams)
    {
        var es = GetEventSender();
        es.AddParam("source_id", customizeParams.sourceParams.sourceId);
        es.AddParam("source_type_id", customizeParams.sourceParams.sourceTypeId);
        es.AddParam("custom_type", customizeParams.customType);
        es.AddParam("item_id", customizeParams.itemId);
        es.AddParam("selected_item_id", customizeParams.selectedItemId);
        es.AddParam(string.Format("cur_spent{0}", 1), customizeParams.coinsSpent);
        es.AddParam(string.Format("cur_spent{0}", 2), customizeParams.friendiesSpent);
        es.AddParam(string.Format("cur_spent{0}", 3), customizeParams.keysSpent);
        es.Send("customize_location", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// click and login are always 1 and push_type is always "remote"; only the token varies, with
    /// null reported as "none".
    /// </summary>
    public void PushNotificationReceived(string rewardToken)
    {
        var es = GetEventSender();
        es.AddParam("click", 1);
        es.AddParam("login", 1);
        es.AddParam("push_type", "remote");
        es.AddParam("token", rewardToken ?? "none");
        es.Send("push_notification", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// The PushReceived event is sent whether or not a token arrived. The error param is added only
    /// when an error string is given, and the token goes to BackOffice only when it is non-null.
    /// </summary>
    public void PushTokenReceived(bool isReceived, string token = null, string error = null)
    {
        var es = GetEventSender();
        es.AddParam("Success", isReceived? 1 : 0);
        if(error != null)
        {
            es.AddParam("Error", error);
        }

        es.Send("PushReceived", AnalyticsSenderFilter.None);

        if(token != null)
        {
            BackOfficeSDK.BackOffice.PushToken = token;
        }
    }

    public void PushNotificationsAvailability(bool isEnabled)
    {
        var es = GetEventSender();
        es.AddParam("Enabled", isEnabled? 1 : 0);
        es.Send("PushesEnabled", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Booleans are sent as 1 or 0, as throughout this class.
    /// </summary>
    public void PushPopup(bool isEnabled, int levelId, bool isDepositor)
    {
        var es = GetEventSender();
        es.AddParam("accept", isEnabled? 1 : 0);
        es.AddParam("level_id", levelId);
        es.AddParam("is_depositor", isDepositor? 1 : 0);
        es.Send("push_popup", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Opens a DevToDev progression event keyed by the level number as a string;
    /// ProgressionEndLevel closes it using the same key.
    /// </summary>
    public void ProgressionStartLevel(int levelID)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Progression Start Level");
        }

        var progressionParams = new DevToDev.LocationEventParams();
        DevToDev.Analytics.StartProgressionEvent(levelID.ToString(), progressionParams);
    }

    /// <summary>
    /// Closes the progression opened by ProgressionStartLevel for the same level id, attaching
    /// completion, duration, coins earned and what was spent.
    /// </summary>
    public void ProgressionEndLevel(int levelID, bool complete, LevelEndAnalyticsData data)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Progression End Level");
        }

        var progressionParams = new DevToDev.LocationEventParams();
        progressionParams.SetSuccessfulCompletion(complete);
        progressionParams.SetDuration(data.durationSeconds);

        var earned = new Dictionary<string, int>();
        earned.Add("Coins", data.coinsEarned);

        progressionParams.SetEarned(earned);

        // Spending combines coins with booster usage counts. Boosters that GetBoosterParamName
        // can't name are left out, and because each mapped booster has a distinct name, the Add
        // calls never collide.
        var spent = new Dictionary<string, int>();
        spent.Add("Coins", data.coinsSpent);

        foreach(var kvp in data.boostUsage)
        {
            string name = GetBoosterParamName(kvp.Key);
            if(name != null)
            {
                spent.Add(name, kvp.Value);
            }
        }

        progressionParams.SetSpent(spent);

        DevToDev.Analytics.EndProgressionEvent(levelID.ToString(), progressionParams);
    }

    public void PlayLevel(int levelID, LevelStartAnalyticsData data, ABLevelData abData)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Play Level");
        }

        // Challenge levels don't open a DevToDev progression event; only regular levels do.
        if(!data.IsChallengeLevel())
            ProgressionStartLevel(levelID);
    }

    /// <summary>
    /// Failed attempts send nothing. On success, DevToDev's level-up call receives the player's
    /// current coin balance from StorageController.
    /// </summary>
    public void LevelComplete(int levelID, bool failed, ABLevelData abData)
    {
        if(!failed)
        {
            var levelComplete = new Dictionary<string, int>();
            levelComplete.Add("Coins", StorageController.Instance.Progress.Coins);

            DevToDev.Analytics.LevelUp(levelID, levelComplete);
        }
    }

    /// <summary>
    /// Reports a finished attempt twice: as the custom level_attempts2 event, which skips
    /// BackOffice, and, when the level has a BackOffice type id, as a native BackOffice
    /// LevelAttempt built from the same data.
    /// </summary>
    public void LevelAttempts(int levelId, bool success, LevelEndAnalyticsData data, ABLevelData abData)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("bundle_ver", bundlesVersion);
        es.AddParam("level_ver", data.levelVersion);
        es.AddParam("abgroup", abData == null? "none" : abData.ABGroupName);
        es.AddParam("is_tutorial", data.isTutorial? 1 : 0);
        es.AddParam("type", data.GetLevelType());
        string challengeId = data.GetLevelTypeId();
        es.AddParam("type_id", string.IsNullOrEmpty(challengeId)? "none" : challengeId);
        es.AddParam("level_id", levelId);

        // Goal parameters and dynamic_mechanics appear only for levels that have collect progress.
        if(data.collectProgress != null)
        {
            AddCollectParams(es, data.collectProgress);
            es.AddParam("dynamic_mechanics", data.isYogurtProgress? "yogurt" : "none");
        }

        es.AddParam("steps_lim", data.movesTotal);
        es.AddParam("x_booster", data.energyCounter);

        es.AddParam("completed", success? 1 : 0);
        es.AddParam("type_completed", data.challengeCompleted? 1 : 0);
        es.AddParam("adsteps", data.refillCount);

        es.AddParam("boosts_onlvl", data.BoostUsageOnLevel());
        es.AddParam("boosts_beforelvl", data.BoostUsageBeforeLevel());
        es.AddParam("unused_steps", data.movesLeftTotal);
        es.AddParam("gold_value", data.coinsSpentConverted);
        es.AddParam("level_deposits", data.depositsCount);
        es.AddParam("coins_spent", data.coinsSpent);
        es.AddParam("curr1_received", data.coinsEarned);
        es.AddParam("curr2_received", data.keysEarned);
        es.AddParam("new_depositor", data.newDepositor? 1 : 0);
        es.AddParam("is_depositor", data.isDepositor? 1 : 0);
        es.AddParam("gross", (double)data.gross);

        // Walks the fixed booster id list. booster_N is 1 if the booster was used at all, and
        // booster_addN is the bought count, or 0 when absent. The second booster in the list
        // therefore reports as booster_2 and booster_add2.
        for(int i = 0; i < AnalyticsConstants.boosterAnalyticsIds.Length; i++)
        {
            BoosterType boosterId = AnalyticsConstants.boosterAnalyticsIds[i];
            bool contains = data.boostUsage.ContainsKey(boosterId);
            es.AddParam(string.Format("booster_{0}", i + 1), contains? 1 : 0);

            int bought = data.boostBought.ContainsKey(boosterId) ? data.boostBought[boosterId] : 0;
            es.AddParam(string.Format("booster_add{0}", i + 1), bought);
        }

        // All three tournament group ids are always added, with "none" where a group id is null.
        AddTournamentParam(es, M3Tournaments.M3TournamentType.Day, data.dailyGroupId);
        AddTournamentParam(es, M3Tournaments.M3TournamentType.Week, data.weeklyGroupId);
        AddTournamentParam(es, M3Tournaments.M3TournamentType.Month, data.monthlyGroupId);
        // IgnoreBackOffice keeps this event away from BackOffice, which receives the native
        // LevelAttempt below instead.
        es.Send("level_attempts2", AnalyticsSenderFilter.IgnoreBackOffice);

        int typeId;
        // Only levels for which GetBackOfficeTypeId succeeds are reported to BackOffice; the out
        // value becomes TypeId.
        if(data.GetBackOfficeTypeId(out typeId))
        {
            if(ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("LevelAttemts For BackOffice Type Id: {0}, Seq mode: {1}, Challenge Id: {2}",
                    typeId,
                    data.GetLevelType(),
                    data.GetLevelTypeId()
                );
            }

            var levelInfo = new BackOfficeSDK.LevelAttemptInfo();
            levelInfo.BundleVersion = bundlesVersion;
            levelInfo.LevelVer = data.levelVersion;
            levelInfo.LevelVerDate = data.levelDate;

            // Without A/B data, ABGroup keeps its default here rather than being set to "none" as
            // in the custom event.
            if(abData != null)
            {
                levelInfo.ABGroup = abData.ABGroupName;
            }

            levelInfo.IsTutorial = data.isTutorial;
            levelInfo.TypeId = typeId;
            levelInfo.LevelId = levelId;

            if(data.collectProgress != null)
            {
                AddCollectParams(levelInfo, data.collectProgress);
            }

            levelInfo.StepsLim = data.movesTotal;
            levelInfo.Completed = success;
            levelInfo.AddSteps = data.refillCount;
            levelInfo.BoostsOnLvl = data.BoostUsageOnLevel();
            levelInfo.BoostsBeforeLvl = data.BoostUsageBeforeLevel();
            levelInfo.UnusedSteps = data.movesLeftTotal;
            levelInfo.GoldValue = data.coinsSpentConverted;
            levelInfo.CoinsSpent = data.coinsSpent;
            levelInfo.NewDepositor = data.newDepositor;
            levelInfo.Gross = data.gross;
            levelInfo.IsDepositorClient = data.isDepositor;

            // Crown is set only when streakStep has a value.
            if(data.streakStep != null)
                levelInfo.Crown = data.streakStep.Value;

            // Logs the exact parameters BackOffice will receive, only in DebugMode.
            LogParams("NativeLevelAttempts", levelInfo.toCustomParams());

            BackOfficeSDK.BackOffice.LevelAttempt(levelInfo);
        }
    }

    /// <summary>
    /// Sends the core fields of an attempt as level_attempts3. The attempt_id taken from the Guid
    /// is the only field it shares with the other LevelAttemptsShort events, so callers pass the
    /// same Guid to each so the parts can be matched up.
    /// </summary>
    public void LevelAttemptsShortMain(Guid guid, int levelId, bool success, LevelEndAnalyticsData data, ABLevelData abData)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());
        es.AddParam("bundle_ver", bundlesVersion);
        es.AddParam("level_ver", data.levelVersion);
        es.AddParam("abgroup", abData == null? "none" : abData.ABGroupName);
        es.AddParam("is_tutorial", data.isTutorial? 1 : 0);
        es.AddParam("type", data.GetLevelType());
        string challengeId = data.GetLevelTypeId();
        es.AddParam("type_id", string.IsNullOrEmpty(challengeId)? "none" : challengeId);
        es.AddParam("level_id", levelId);

        es.AddParam("completed", success? 1 : 0);
        es.AddParam("type_completed", data.challengeCompleted? 1 : 0);

        es.Send("level_attempts3", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortMain For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Goal-progress part of the attempt, sent only to senders other than BackOffice. Without
    /// collect progress it carries only attempt_id.
    /// </summary>
    public void LevelAttemptsShortGoal(Guid guid, LevelEndAnalyticsData data)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());

        if(data.collectProgress != null)
        {
            AddCollectParams(es, data.collectProgress);
            es.AddParam("dynamic_mechanics", data.isYogurtProgress? "yogurt" : "none");
        }

        es.Send("level_attempts3_goal", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortGoal For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Booster-usage part: booster_N flags follow the same fixed id order as in LevelAttempts, plus
    /// the on-level and before-level counts and the crown when present.
    /// </summary>
    public void LevelAttemptsShortBoostersUse(Guid guid, LevelEndAnalyticsData data)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());

        for(int i = 0; i < AnalyticsConstants.boosterAnalyticsIds.Length; i++)
        {
            BoosterType boosterId = AnalyticsConstants.boosterAnalyticsIds[i];
            bool contains = data.boostUsage.ContainsKey(boosterId);
            es.AddParam(string.Format("booster_{0}", i + 1), contains? 1 : 0);
        }

        es.AddParam("boosts_onlvl", data.BoostUsageOnLevel());
        es.AddParam("boosts_beforelvl", data.BoostUsageBeforeLevel());

        if(data.streakStep != null)
            es.AddParam("Crown", data.streakStep.Value);

        es.Send("level_attempts3_booster_use", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortBoostersUse For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Booster-purchase part: booster_addN is the bought count for each id in the fixed list, or 0
    /// when that booster wasn't bought.
    /// </summary>
    public void LevelAttemptsShortBoostersAdd(Guid guid, LevelEndAnalyticsData data)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());

        for(int i = 0; i < AnalyticsConstants.boosterAnalyticsIds.Length; i++)
        {
            BoosterType boosterId = AnalyticsConstants.boosterAnalyticsIds[i];
            int bought = data.boostBought.ContainsKey(boosterId) ? data.boostBought[boosterId] : 0;
            es.AddParam(string.Format("booster_add{0}", i + 1), bought);
        }

        es.Send("level_attempts3_booster_add", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortBoostersAdd For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Purchase part of the attempt: deposit flags, gross revenue and coin spending.
    /// </summary>
    public void LevelAttemptsShortPurchases(Guid guid, LevelEndAnalyticsData data)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());

        es.AddParam("new_depositor", data.newDepositor? 1 : 0);
        es.AddParam("is_depositor", data.isDepositor? 1 : 0);
        es.AddParam("gross", (double)data.gross);
        es.AddParam("gold_value", data.coinsSpentConverted);
        es.AddParam("level_deposits", data.depositsCount);
        es.AddParam("coins_spent", data.coinsSpent);

        es.Send("level_attempts3_purchases", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortPurchases For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Remaining per-attempt counters: move limit and leftover moves, refills, energy counter and
    /// earned currencies.
    /// </summary>
    public void LevelAttemptsShortAddition(Guid guid, LevelEndAnalyticsData data)
    {
        int bundlesVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        var es = GetEventSender();

        es.AddParam("attempt_id", guid.ToString());

        es.AddParam("steps_lim", data.movesTotal);
        es.AddParam("x_booster", data.energyCounter);
        es.AddParam("adsteps", data.refillCount);
        es.AddParam("unused_steps", data.movesLeftTotal);
        es.AddParam("curr1_received", data.coinsEarned);
        es.AddParam("curr2_received", data.keysEarned);

        es.Send("level_attempts3_addition", AnalyticsSenderFilter.IgnoreBackOffice);

        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogFormat("LevelAttemptsShortAddition For DevToDev GUID: {0}",
                guid.ToString()
            );
        }
    }

    /// <summary>
    /// Always emits at least DTD_GOALS_MAX_COUNT goal and tile pairs. Missing goals are padded with
    /// 0, and if a level has more goals than the constant, every goal is still sent. For example,
    /// with a limit of four and two goals, goal_3, goal_4, tiles_rec_3 and tiles_rec_4 are 0.
    /// </summary>
    private void AddCollectParams(IAnalyticsCustomEventsSender es, List<CollectLevelLogic.CollectingProgressData> collectProgress)
    {
        for(int i = 0; i < Mathf.Max(collectProgress.Count, AnalyticsConstants.DTD_GOALS_MAX_COUNT); i++)
        {
            es.AddParam(string.Format("goal_{0}", i + 1), i >= collectProgress.Count? 0 : collectProgress[i].need);
            es.AddParam(string.Format("tiles_rec_{0}", i + 1), i >= collectProgress.Count? 0 : collectProgress[i].collected);
        }
    }

    /// <summary>
    /// BackOffice has fixed fields for four goals. Goals beyond the fourth are not reported, and
    /// the fields for absent goals keep their defaults.
    /// </summary>
    private void AddCollectParams(BackOfficeSDK.LevelAttemptInfo levelInfo, List<CollectLevelLogic.CollectingProgressData> collectProgress)
    {
        if(collectProgress.Count > 0)
        {
            levelInfo.Goal1 = collectProgress[0].need;
            levelInfo.TilesRec1 = collectProgress[0].collected;
        }

        if(collectProgress.Count > 1)
        {
            levelInfo.Goal2 = collectProgress[1].need;
            levelInfo.TilesRec2 = collectProgress[1].collected;
        }

        if(collectProgress.Count > 2)
        {
            levelInfo.Goal3 = collectProgress[2].need;
            levelInfo.TilesRec3 = collectProgress[2].collected;
        }

        if(collectProgress.Count > 3)
        {
            levelInfo.Goal4 = collectProgress[3].need;
            levelInfo.TilesRec4 = collectProgress[3].collected;
        }
    }

    /// <summary>
    /// Adds group_id_d, group_id_w or group_id_m depending on the tournament type, with "none" for
    /// a null group id.
    /// </summary>
    private void AddTournamentParam(IAnalyticsCustomEventsSender es, M3Tournaments.M3TournamentType type, string groupId)
    {
        string typeString = GetTypeString(type);
        es.AddParam(string.Format("group_id_{0}", typeString), groupId ?? "none");
    }

    /// <summary>
    /// Maps six boosters to analytics names. Any other type returns null, which callers use to skip
    /// that booster.
    /// </summary>
    private string GetBoosterParamName(BoosterType type)
    {
        switch(type)
        {
            case BoosterType.MixAndDouble:
                return "MixAndDouble";
            case BoosterType.DoubleIcecream:
                return "DoubleIcecream";
            case BoosterType.TripleAndDouble:
                return "TripleAndDouble";
            case BoosterType.IcecreamBox:
                return "IcecreamBox";
            case BoosterType.Broom:
                return "Broom";
            case BoosterType.Swap:
                return "Swap";
        }

        return null;
    }

    /// <summary>
    /// Preserve stops Unity's managed code stripping from removing this method. Reports coins spent
    /// together with the coin balance; a null sub-category is reported as "none".
    /// </summary>
    [Preserve]
    public void SpentCoins(CoinsTxnData ctd)
    {
        var es = GetEventSender();

        es.AddParam("item_id", ctd.sourceId);
        es.AddParam("category", ctd.category);
        es.AddParam("sub_category", ctd.subCategory ?? "none");
        es.AddParam("coins_spent", ctd.amount);
        es.AddParam("level_id", ctd.level);
        es.AddParam("coins_balance", ctd.coinsBalance);

        es.Send("coins_spent", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Preserve keeps this method through code stripping. It is the income counterpart of
    /// SpentCoins, sent as coins_received, and carries source_id where SpentCoins uses item_id.
    /// </summary>
    [Preserve]
    public void EarnCoins(CoinsTxnData ctd)
    {
        var es = GetEventSender();

        es.AddParam("source_id", ctd.sourceId);
        es.AddParam("category", ctd.category);
        es.AddParam("coins_received", ctd.amount);
        es.AddParam("level_id", ctd.level);
        es.AddParam("coins_balance", ctd.coinsBalance);

        es.Send("coins_received", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Real-money purchase reported through native APIs. DevToDev gets the payment and the
    /// purchased coins as a Purchased accrual, and BackOffice gets the purchase only when the new
    /// BackOffice is enabled.
    /// </summary>
    public void BuyIAP(string transactionId, float price, string purchaseKey, string ISOCode, int coins)
    {
        DevToDev.Analytics.RealPayment(transactionId, price, purchaseKey, ISOCode);
        DevToDev.Analytics.CurrencyAccrual(coins, "Coins", DevToDev.AccrualType.Purchased);

        if(_newBackOfficeEnabled)
        {
            BackOfficeSDK.BackOffice.Purchase(price, ISOCode, purchaseKey, transactionId);
        }
    }

    /// <summary>
    /// Custom BuyIAP event with balances before and after the purchase. Test purchases in
    /// Production are dropped entirely.
    /// </summary>
    public void BuyIAP(string purchaseKey, IAPParameters iapParams, int level)
    {
        if(iapParams.test && ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production)
            return;

        var es = GetEventSender();
        es.AddParam("purchase_name", purchaseKey);
        es.AddParam("price", (double)iapParams.usdPrice);
        es.AddParam("level_id", level);
        es.AddParam("source_type_id", iapParams.sourceParams.sourceTypeId ?? "default");
        es.AddParam("source_id", iapParams.sourceParams.sourceId ?? "none");
        es.AddParam("item_id", iapParams.sourceParams.itemId ?? "none");

        // Only coins are sent as pre_curr1 and post_curr1, while each booster balance is numbered
        // from 1. Friendies and keys are taken from the post-purchase balance.
        es.AddParam(string.Format("pre_curr{0}", 1), iapParams.preBalance.GetCoins());
        for(int i = 0; i < iapParams.preBalance.BoosterBalance.Count; i++)
            es.AddParam(string.Format("pre_boost{0}", i + 1), iapParams.preBalance.BoosterBalance[i]);

        es.AddParam(string.Format("post_curr{0}", 1), iapParams.postBalance.GetCoins());
        for(int i = 0; i < iapParams.postBalance.BoosterBalance.Count; i++)
            es.AddParam(string.Format("post_boost{0}", i + 1), iapParams.postBalance.BoosterBalance[i]);

        es.AddParam("friends", iapParams.fbFriends);
        es.AddParam("new_depositor", iapParams.newDepositor? 1 : 0);
        es.AddParam("friendies", iapParams.postBalance.GetFriendies());
        es.AddParam("keys", iapParams.postBalance.GetKeys());

        es.Send("BuyIAP", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Native DevToDev accrual of earned coins; no custom event is sent.
    /// </summary>
    public void EarnCoins(int amount)
    {
        DevToDev.Analytics.CurrencyAccrual(amount, "Coins", DevToDev.AccrualType.Earned);
    }

    /// <summary>
    /// Reports a quest action with the spent currencies, whether a location was unlocked, and the
    /// current balance as cur_bal1 onward.
    /// </summary>
    public void QuestAction(QuestParams questParams, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("task_id", questParams.questId);
        es.AddParam("task_type", questParams.questType);
        es.AddParam("task_action_id", questParams.actionId);
        es.AddParam("cur_pass", (questParams.coinsSpent > 0 || questParams.friendiesSpent > 0)? 1 : 0);
        es.AddParam("cur_pass", questParams.currencysSpent);
        es.AddParam(string.Format("cur_spent{0}", 1), questParams.coinsSpent);
        es.AddParam(string.Format("cur_spent{0}", 1), questParams.currencysSpent);
        es.AddParam(string.Format("cur_spent{0}", 2), questParams.friendiesSpent);
        es.AddParam(string.Format("cur_spent{0}", 3), questParams.keysSpent);
        es.AddParam("location_unlocked", questParams.locationUnlocked? 1 : 0);

        es.AddParam("level_id", levelId);
        for (int i = 0; i < questParams.balance.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("cur_bal{0}", 1 + i), questParams.balance.CurrencyBalance[i]);
        }

        es.Send("quest", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// LocationUnlocked and LocationRestored share the "location" event and differ only in
    /// action_id.
    /// </summary>
    public void LocationUnlocked(int levelID, string locationID)
    {
        var es = GetEventSender();
        es.AddParam("location_id", locationID);
        es.AddParam("action_id", "unlocked");
        es.AddParam("level_id", levelID);
        es.Send("location", AnalyticsSenderFilter.None);
    }

    public void DayFinished(int levelID, string locationID, int day)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Day Finished");
        }

        var es = GetEventSender();
        es.AddParam("Level", levelID);
        es.AddParam("Location", locationID);
        es.AddParam("Day", day);
        es.Send("DayFinished", AnalyticsSenderFilter.None);
    }

    public void LocationRestored(int levelID, string locationID)
    {
        var es = GetEventSender();
        es.AddParam("location_id", locationID);
        es.AddParam("action_id", "restored");
        es.AddParam("level_id", levelID);
        es.Send("location", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Boosters without a mapped name send nothing. Broom and Swap are reported as bought on the
    /// level, and every other mapped booster as bought before it.
    /// </summary>
    public void BuyBooster(BoosterType type, int coins, int amount, int levelId)
    {
        string paramName = GetBoosterParamName(type);
        if(paramName == null)
            return;

        var es = GetEventSender();
        es.AddParam("Booster", paramName);
        es.AddParam("Coins", coins);
        es.AddParam("Amount", amount);
        es.AddParam("Level", levelId);
        string eventName = (type == BoosterType.Broom || type == BoosterType.Swap) ? "BuyBoostOnLevel" : "BuyBoostBeforeLevel";
        es.Send(eventName, AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Sends the full set of result parameters for all three tournament kinds but fills only the
    /// kind in trd.type. For example, a weekly result gives tour_fin_w 1 with the real score and
    /// rank, while the daily and monthly parameters are 0 or "none".
    /// </summary>
    public void TournamentResult(TournamentResultData trd)
    {
        string typeString = GetTypeString(trd.type);

        var es = GetEventSender();
        es.AddParam("level_id", trd.level);

        AddParams(es, M3Tournaments.M3TournamentType.Day, trd.type == M3Tournaments.M3TournamentType.Day ? trd : null);
        AddParams(es, M3Tournaments.M3TournamentType.Week, trd.type == M3Tournaments.M3TournamentType.Week ? trd : null);
        AddParams(es, M3Tournaments.M3TournamentType.Month, trd.type == M3Tournaments.M3TournamentType.Month ? trd : null);

        es.AddParam("is_depositor", trd.isDepositor? 1 : 0);
        es.Send("tournament_results", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// A null trd produces placeholder values for this tournament kind. winner_X_rank repeats the
    /// rank only for winners, so rank 3 without a win gives ranking 3 and a winner rank of 0.
    /// </summary>
    private void AddParams(IAnalyticsCustomEventsSender es, M3Tournaments.M3TournamentType type, TournamentResultData trd)
    {
        string typeString = GetTypeString(type);

        es.AddParam(string.Format("tour_fin_{0}", typeString), trd == null ? 0 : 1);
        es.AddParam(string.Format("group_id_{0}", typeString), trd == null ? "none" : trd.groupId);
        es.AddParam(string.Format("score_{0}", typeString), trd == null ? 0 : trd.score);
        es.AddParam(string.Format("ranking_{0}", typeString), trd == null ? 0 : trd.rank);
        es.AddParam(string.Format("winner_{0}", typeString), trd == null ? 0 : trd.isWinner ? 1 : 0);
        es.AddParam(string.Format("winner_{0}_rank", typeString), trd == null || !trd.isWinner ? 0 : trd.rank);
        es.AddParam(string.Format("reward_id_{0}", typeString), trd == null || trd.rewardsList == null ? "none" : trd.rewardsList.GetFullAnalyticsName());
    }

    /// <summary>
    /// Score event with intermediate standings for all three tournament kinds; a kind whose
    /// intermediate data is null is filled with 0 and "none".
    /// </summary>
    public void TournamentScore(int levelId, LevelEndAnalyticsData data, ABLevelData abData, TournamentScoreData tsd)
    {
        var es = GetEventSender();

        es.AddParam("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        es.AddParam("abgroup", abData == null? "none" : abData.ABGroupName);
        es.AddParam("type", data.GetLevelType());
        string challengeId = data.GetLevelTypeId();
        es.AddParam("type_id", string.IsNullOrEmpty(challengeId)? "none" : challengeId);
        es.AddParam("level_id", levelId);
        es.AddParam("score_rec", tsd.scoreReceived);

        AddTournamentParams(es, M3Tournaments.M3TournamentType.Day, tsd.DayIntermediateRD);
        AddTournamentParams(es, M3Tournaments.M3TournamentType.Week, tsd.WeekIntermediateRD);
        AddTournamentParams(es, M3Tournaments.M3TournamentType.Month, tsd.MonthIntermediateRD);

        es.AddParam("is_depositor", tsd.isDepositor? 1 : 0);
        es.Send("tournament_score", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Same placeholder and winner-rank rules as AddParams, without the tour_fin flag.
    /// </summary>
    private void AddTournamentParams(IAnalyticsCustomEventsSender es, M3Tournaments.M3TournamentType type, TournamentIntermediateResultData tisd)
    {
        string typeString = GetTypeString(type);

        es.AddParam(string.Format("group_id_{0}", typeString), tisd == null ? "none" : tisd.groupId);
        es.AddParam(string.Format("ranking_{0}", typeString), tisd == null ? 0 : tisd.rank);
        es.AddParam(string.Format("winner_{0}", typeString), tisd == null ? 0 : tisd.isWinner ? 1 : 0);
        es.AddParam(string.Format("winner_{0}_rank", typeString), tisd == null || !tisd.isWinner ? 0 : tisd.rank);
        es.AddParam(string.Format("reward_id_{0}", typeString), tisd == null || tisd.rewardsList == null ? "none" : tisd.rewardsList.GetFullAnalyticsName());
        es.AddParam(string.Format("score_{0}", typeString), tisd == null ? 0 : tisd.score);
    }

    /// <summary>
    /// Turns the screen name into one-hot flags: exactly one of the four params is 1 for a known
    /// name, and all four are 0 for any other name.
    /// </summary>
    public void TournamentScreen(string screenName, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("tour_start_1", "tour_start_1".Equals(screenName) ? 1 : 0);
        es.AddParam("tour_start_2", "tour_start_2".Equals(screenName) ? 1 : 0);
        es.AddParam("tour_reward", "tour_reward".Equals(screenName) ? 1 : 0);
        es.AddParam("tour_fin", "tour_fin".Equals(screenName) ? 1 : 0);
        es.AddParam("level_id", levelId);
        es.Send("tournament_screen", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Same one-hot scheme for leaderboard and hint clicks.
    /// </summary>
    public void TournamentClickOn(string screenName, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("tour_leaderb", "tour_leaderb".Equals(screenName) ? 1 : 0);
        es.AddParam("hint", "hint".Equals(screenName) ? 1 : 0);
        es.AddParam("level_id", levelId);
        es.Send("tournament_clickon", AnalyticsSenderFilter.None);
    }

    public void TournamentTutorSequence(int stepId)
    {
        var es = GetEventSender();
        es.AddParam("tutorial_step_id", stepId);
        es.Send("tournament_tutor_seq", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Suffix used in tournament parameter names. Week gives "w", Month gives "m", and Day or any
    /// other value falls back to "d".
    /// </summary>
    private string GetTypeString(M3Tournaments.M3TournamentType type)
    {
        switch(type)
        {
            case M3Tournaments.M3TournamentType.Week:
                return "w";
            case M3Tournaments.M3TournamentType.Month:
                return "m";
            default:
                return "d";
        }
    }

    /// <summary>
    /// Event names here contain spaces, unlike the snake_case names used elsewhere; the console
    /// line is printed only in DebugMode.
    /// </summary>
    public void WatchAdForCoins(int levelID)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Watch Ad for Coins");
        }

        var es = GetEventSender();
        es.AddParam("LevelID", levelID);
        es.Send("Watch Ad For Coins", AnalyticsSenderFilter.None);
    }

    public void WatchAdForLife(int levelID)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Watch Ad For Life");
        }

        var es = GetEventSender();
        es.AddParam("LevelID", levelID);
        es.Send("Watch Ad For Life", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Reports a watched ad with its reward and balances; a null sourceTypeId is reported as
    /// "main_scene".
    /// </summary>
    public void Ad(AdParams adParams, int level)
    {
        var es = GetEventSender();
        es.AddParam("target", adParams.GetTargetString());
        es.AddParam("end", adParams.success ? 1 : 0);
        es.AddParam("reward_type", adParams.reward.GetAnalyticsName());
        es.AddParam("reward", adParams.reward.GetAmount());
        es.AddParam("source_type_id", adParams.sourceParams.sourceTypeId ?? "main_scene");
        es.AddParam("is_depositor", adParams.isDepositor? 1 : 0);
        es.AddParam("level_id", level);

        es.AddParam("lives_balance", adParams.livesBalance);
        es.AddParam("coins_balance", adParams.coinsBalance);

        es.AddParam("ad_type", adParams.providerType);

        es.Send("ad", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Same fields as Ad except the end flag, sent as ad_closed.
    /// </summary>
    public void AdClosed(AdParams adParams, int level)
    {
        var es = GetEventSender();
        es.AddParam("target", adParams.GetTargetString());
        es.AddParam("reward_type", adParams.reward.GetAnalyticsName());
        es.AddParam("reward", adParams.reward.GetAmount());
        es.AddParam("source_type_id", adParams.sourceParams.sourceTypeId ?? "main_scene");
        es.AddParam("is_depositor", adParams.isDepositor? 1 : 0);
        es.AddParam("level_id", level);

        es.AddParam("lives_balance", adParams.livesBalance);
        es.AddParam("coins_balance", adParams.coinsBalance);

        es.AddParam("ad_type", adParams.providerType);

        es.Send("ad_closed", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Also called from AccountEntered for Facebook logins.
    /// </summary>
    public void ConnectToFacebookAtStart(string fbId)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Connect To Facebook At Start");
        }

        var es = GetEventSender();
        es.AddParam("FacebookID", fbId);
        es.Send("Connect To Facebook At Start", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Only the level id is sent with the fb_connect event.
    /// </summary>
    public void ConnectToFacebook(int levelID, string fbId)
    {
        var es = GetEventSender();
        es.AddParam("level_id", levelID);
        es.Send("fb_connect", AnalyticsSenderFilter.None);
    }

    public void FacebookDisconnect(int levelID)
    {
        var es = GetEventSender();
        es.AddParam("level_id", levelID);
        es.Send("fb_disconnect", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Balances are numbered from 1 as cur_bal1 onward. ask_lives also carries the lives balance,
    /// which SendLives omits.
    /// </summary>
    public void AskForLives(LivesRequestParams livesReqParams, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("level_id", levelId);
        for (int i = 0; i < livesReqParams.balance.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("cur_bal{0}", i + 1), livesReqParams.balance.CurrencyBalance[i]);
        }

        es.AddParam("is_depositor", livesReqParams.isDepositor? 1 : 0);
        es.AddParam("lives_balance", livesReqParams.livesBalance);
        es.AddParam("selected", livesReqParams.selected);
        es.AddParam("friends", livesReqParams.friends);
        es.Send("ask_lives", AnalyticsSenderFilter.None);
    }

    public void SendLives(LivesRequestParams livesReqParams, int levelId)
    {
        var es = GetEventSender();
        es.AddParam("level_id", levelId);
        for (int i = 0; i < livesReqParams.balance.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("cur_bal{0}", i + 1), livesReqParams.balance.CurrencyBalance[i]);
        }
        es.AddParam("is_depositor", livesReqParams.isDepositor? 1 : 0);
        es.AddParam("selected", livesReqParams.selected);
        es.AddParam("friends", livesReqParams.friends);
        es.Send("send_lives", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// The level id comes from the default match-3 mode's current level via GameController, not
    /// from a parameter. Opening from settings counts as user-triggered; anything else counts as
    /// game-triggered.
    /// </summary>
    public void RateApp(RateUsLocation location, int stars, bool storeProceed)
    {
        var es = GetEventSender();
        es.AddParam("screen_id", location == RateUsLocation.FromSettings ? "settings" : "level_finished");
        es.AddParam("level_id", MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level());
        es.AddParam("trig_by", location == RateUsLocation.FromSettings ? "user" : "game");
        es.AddParam("stars", stars);
        es.AddParam("store_proceed", storeProceed? 1 : 0);
        es.Send("rate_app", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Rateus and ReminderLivesPopup invites count as user-triggered and all others as
    /// game-triggered; each currency balance becomes pre_currN.
    /// </summary>
    public void Invite(InviteParams inviteParams, int level)
    {
        var es = GetEventSender();
        es.AddParam("selected", inviteParams.amount);
        es.AddParam("screen_source", GetInviteSourceScreenString(inviteParams.type));
        es.AddParam("trig_by", (inviteParams.type == InvitationType.Rateus || inviteParams.type == InvitationType.ReminderLivesPopup) ? "user" : "game");
        for (int i = 0; i < inviteParams.balanceParams.CurrencyBalance.Count; i++)
        {
            es.AddParam(string.Format("pre_curr{0}", (i + 1)), inviteParams.balanceParams.CurrencyBalance[i]);
        }
        es.AddParam("level_id", level);
        es.AddParam("lives", inviteParams.lives);
        es.AddParam("is_depositor", inviteParams.isDepositor? 1 : 0);
        es.Send("invite", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Types without an explicit case, Rateus included, are reported as "main_scene".
    /// </summary>
    private string GetInviteSourceScreenString(InvitationType type)
    {
        switch(type)
        {
            case InvitationType.ReminderBetweenLevels:
                return "reminder_between_levels";
            case InvitationType.Reward:
                return "reward";
            case InvitationType.ReminderLivesPopup:
                return "reminder_lives_popup";
            default:
                return "main_scene";
        }
    }

    /// <summary>
    /// Failed shares are not reported. The screen source is a format template filled with id, so
    /// LocationCompleted with id "3" gives "location_3".
    /// </summary>
    public void Share(SocialShareType type, string id, bool success)
    {
        if(!success)
            return;

        var es = GetEventSender();
        es.AddParam("type", "fb");
        es.AddParam("screen_source", string.Format(GetShareScreenSource(type), id));
        es.AddParam("trig_by", "game");
        es.Send("share", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// isReceived chooses between "received" and "spent"; null source fields become "none".
    /// </summary>
    public void FriendiesAction(FriendiesActionParams actionParams)
    {
        var es = GetEventSender();
        es.AddParam("action_id", actionParams.isReceived? "received" : "spent");
        es.AddParam("amount", actionParams.amount);
        es.AddParam("spent_source", actionParams.sourceParams.sourceTypeId ?? "none");
        es.AddParam("spent_source_id", actionParams.sourceParams.sourceId ?? "none");
        es.Send("friendies", AnalyticsSenderFilter.None);
    }

    public void InvitationFriends(InvitationFriendsParams invitationFriendsParams)
    {
        var es = GetEventSender();
        es.AddParam("UserIdInvitationSender", invitationFriendsParams.userIdInvitationSender);
        es.Send("InvitationFriends", AnalyticsSenderFilter.None);
    }

    public void InvitationAction(InvitationActionParams invitationActionParams)
    {
        var es = GetEventSender();
        // The action enum is sent as its integer value.
        es.AddParam("ActionId", (int)invitationActionParams.actionId);
        es.Send("InvitationAction", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Returns a template with one {0} slot for Share to fill; unlisted types use the match-3
    /// template.
    /// </summary>
    private string GetShareScreenSource(SocialShareType type)
    {
        switch(type)
        {
            case SocialShareType.LocationCompleted:
                return "location_{0}";
            case SocialShareType.PetUnlocked:
                return "animal_{0}";
            case SocialShareType.PlantUnlocked:
                return "plant_{0}";
            default:
                return "match3_pass_{0}";
        }
    }

    /// <summary>
    /// The price is widened to double before sending, as with the other float prices in this class.
    /// </summary>
    public void UseTurnsRefill(int packageIndex, float price)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Use Turns Refill");
        }

        var es = GetEventSender();
        es.AddParam("PackageIndex", packageIndex);
        es.AddParam("Price", (double)price);
        es.Send("Use Turns Refill", AnalyticsSenderFilter.None);
    }

    public void UseReturnLizard(float price)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Use Return Lizard");
        }

        var es = GetEventSender();
        es.AddParam("Price", (double)price);
        es.Send("Use Return Lizard", AnalyticsSenderFilter.None);
    }

    public void BuildingSpeedUp(string questId, int totalTime, int timeWhenSpeedUpHappened, int coinsSpent)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Building SpeedUp");
        }

        var es = GetEventSender();
        es.AddParam("QuestID", questId);
        es.AddParam("totalTime", totalTime);
        es.AddParam("TimeWhenSpeedUpHappened", timeWhenSpeedUpHappened);
        es.AddParam("CoinsSpent", coinsSpent);
        es.Send("Building SpeedUp", AnalyticsSenderFilter.None);
    }

    public void BuyPowerUp(string boosterType, int boosterPrice, bool fromMatch3)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Buy PowerUp");
        }

        var es = GetEventSender();
        es.AddParam("BoosterType", boosterType);
        es.AddParam("BoosterPrice", boosterPrice);
        es.AddParam("FromMatch3", fromMatch3? 1 : 0);
        es.Send("Buy PowerUp", AnalyticsSenderFilter.None);
    }

    public void LivesRefillForCoins(int refillPrice)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Lives Refill For Coins");
        }

        var es = GetEventSender();
        es.AddParam("RefillPrice", refillPrice);
        es.Send("Lives Refill For Coins", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Reports a Facebook purchase as a custom event only; the native payment APIs used by BuyIAP
    /// are not called here.
    /// </summary>
    public void FBPurchase(string itemName, string receipt, float itemPrice, bool testing, int coins)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: FB Purchase");
        }

        var es = GetEventSender();
        es.AddParam("ItemName", itemName);
        es.AddParam("Recept", receipt);
        es.AddParam("ItemPrice", (double)itemPrice);
        es.AddParam("Testing", testing? 1 : 0);
        es.Send("FB Purchase", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Goes straight to DevToDev's in-app purchase API, whose argument order puts the amount before
    /// the price. The defaults describe one item paid in Coins.
    /// </summary>
    public void InGamePurchase(string itemName, string purchaseType, int purchasePrice, string purchaseCurrency = "Coins", int purchaseAmount = 1)
    {
        DevToDev.Analytics.InAppPurchase(itemName, purchaseType, purchaseAmount, purchasePrice, purchaseCurrency);
    }

    public void ChallengeLevelCompleted(string challangeLevelId, int indexInLevelList)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Complete Challange Level");
        }

        var es = GetEventSender();
        es.AddParam("ChallangeLevelId", challangeLevelId);
        es.AddParam("ChallangeLevelIndex", indexInLevelList);
        es.Send("Complete Challange Level", AnalyticsSenderFilter.None);
    }

    public void ChallengeStarted(DailyChallenge dch, int levelNumber)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Start Challange");
        }

        var es = GetEventSender();
        es.AddParam("Level", levelNumber);
        es.AddParam("ChallengeId", dch.Id);
        var eventName = "Start Challange";
        es.Send(eventName, AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// FailedId is added only when a failed level is supplied.
    /// </summary>
    public void ChallengeCompleted(DailyChallenge dch, int levelNumber, int failsCount, int? failedLevel = null)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Complete Challange");
        }

        var es = GetEventSender();
        es.AddParam("Level", levelNumber);
        es.AddParam("ChallengeId", dch.Id);
        es.AddParam("Attempts", failsCount);
        if(failedLevel != null)
        {
            es.AddParam("FailedId", failedLevel.Value);
        }

        var eventName = "Complete Challange";
        es.Send(eventName, AnalyticsSenderFilter.None);
    }

    public void ChallengeSkinUnlocked(string skinId)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Skin Unlocked");
        }

        var es = GetEventSender();
        es.AddParam("SkinID", skinId);
        es.Send("Skin Unlocked", AnalyticsSenderFilter.None);
    }

    public void ChallengeSkinUsed(string skinId)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Skin Used");
        }

        var es = GetEventSender();
        es.AddParam("SkinID", skinId);
        es.Send("Skin Used", AnalyticsSenderFilter.None);
    }

    public void ChallengePetUnlocked(string petId)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Pet Unlocked");
        }

        var es = GetEventSender();
        es.AddParam("PetID", petId);
        es.Send("Pet Unlocked", AnalyticsSenderFilter.None);
    }

    public void ChallengePetUsed(string petId)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Pet Used");
        }

        var es = GetEventSender();
        es.AddParam("PetID", petId);
        es.Send("Pet Used", AnalyticsSenderFilter.None);
    }

    public void ChallengePetFed(string petId, int amountOfTimes)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Pet Fed");
        }

        var es = GetEventSender();
        es.AddParam("PetID", petId);
        es.AddParam("AmountOfTimes", amountOfTimes);
        es.Send("Pet Fed", AnalyticsSenderFilter.None);
    }

    public void ChallengePetReward(string rewardId, int rewardAmount)
    {
        if(ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("DevToDev: Pet Gave Reward");
        }

        var es = GetEventSender();
        es.AddParam("RewardId", rewardId);
        es.AddParam("RewardAmount", rewardAmount);
        es.Send("Pet Gave Reward", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// QuestID is added only when questId is non-empty.
    /// </summary>
    public void MyShopOpened(int levelId, string questId)
    {
        var es = GetEventSender();
        es.AddParam("Level", levelId);
        if(!string.IsNullOrEmpty(questId))
        {
            es.AddParam("QuestID", questId);
        }

        es.Send("MyShopOpened", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Preserve keeps this method through Unity's code stripping. The item type is turned into a
    /// category string by AnalyticsUtils.
    /// </summary>
    [Preserve]
    public void ShopPurchase(ShopParams shopParams)
    {
        var es = GetEventSender();
        es.AddParam("item_id", shopParams.itemId);
        es.AddParam("spent", shopParams.currencyParams.amount);
        es.AddParam("curr_type", shopParams.currencyParams.currencyName);
        es.AddParam("category", AnalyticsUtils.GetCategoryString(shopParams.itemType));
        es.Send("shop", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Opening the roulette window is reported under the chest event names, with the roulette id as
    /// ChestId.
    /// </summary>
    public void OpenRouletteWindow(Roulette r)
    {
        var es = GetEventSender();
        es.AddParam("ChestId", r.Id);
        es.Send("OpenChestsPopup", AnalyticsSenderFilter.None);
    }

    public void PlayRoulette(Roulette r, RouletteSector s, int spinsUsed)
    {
        var es = GetEventSender();
        es.AddParam("ChestId", r.Id);
        es.AddParam("Sector", s.Index);
        es.AddParam("Spins", spinsUsed);
        es.Send("PlayChests", AnalyticsSenderFilter.None);
    }

    public void PlayChest(ChestParams chestParams)
    {
        var es = GetEventSender();
        // Tournament rewards are reported as source "tournament"; everything else is reported as
        // "bank".
        es.AddParam("source_id", chestParams.sourceType == RewardSourceType.Tournament ? "tournament" : "bank");
        es.AddParam("chest_id", string.Format("roueltte_{0}", chestParams.roulette.Id));
        es.AddParam("gross", (double)chestParams.gross);
        es.AddParam("sector", chestParams.sector.Index);

        var rList = chestParams.sector.GetRewardList();
        // Emits at least DTD_CHEST_MAX_REWARDS reward slots, padding unused ones with "none" and
        // 0; rewards beyond the limit are still listed.
        for(int i = 0; i < Mathf.Max(rList.Rewards.Count, AnalyticsConstants.DTD_CHEST_MAX_REWARDS); i++)
        {
            if(i < rList.Rewards.Count)
            {
                es.AddParam(string.Format("reward_id{0}", i + 1), rList.Rewards[i].GetAnalyticsName());

                int amount = rList.Rewards[i].GetAmount();
                // Amounts of zero or less are reported as 1.
                es.AddParam(string.Format("reward_id{0}_amount", i + 1), amount <= 0? 1 : amount);
            } else {
                es.AddParam(string.Format("reward_id{0}", i + 1), "none");
                es.AddParam(string.Format("reward_id{0}_amount", i + 1), 0);
            }
        }
        es.AddParam("gold_value", rList.GetReceivedCoinsValue());
        es.Send("chests", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Duration is endTime minus startTime, in whatever unit the caller uses. Any non-Production
    /// environment is reported as "dev", and the language name is lower-cased.
    /// </summary>
    public void StartBundleLoading(BundlesLoadingParams bundlesLoadingParams)
    {
        GeneralSettings.Environment environment = ResourceManager.GetGeneralSettings().environment;

        var es = GetEventSender();

        es.AddParam("build_version", Application.version);
        es.AddParam("bundle_name", bundlesLoadingParams.bundleName);
        es.AddParam("bundle_type", (int) bundlesLoadingParams.loadType);
        es.AddParam("duration", bundlesLoadingParams.endTime - bundlesLoadingParams.startTime);
        es.AddParam("end_time", bundlesLoadingParams.endTime);
        es.AddParam("environment", environment != GeneralSettings.Environment.Production ? "dev" : "production");
        es.AddParam("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        es.AddParam("system_language", Language.CurrentLanguage().ToString().ToLower());
        es.AddParam("start_time", bundlesLoadingParams.startTime);

        es.Send("start_bundles_loading", AnalyticsSenderFilter.None);
    }

    /// <summary>
    /// Carries only build, environment and bundle version info for a retried bundle load.
    /// </summary>
    public void TryAgainBundlesLoading()
    {
        GeneralSettings.Environment environment = ResourceManager.GetGeneralSettings().environment;

        var es = GetEventSender();

        es.AddParam("build_version", Application.version);
        es.AddParam("environment", environment != GeneralSettings.Environment.Production? "dev" : "production");
        es.AddParam("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);

        es.Send("try_again_bundles_loading", AnalyticsSenderFilter.None);
    }
}
