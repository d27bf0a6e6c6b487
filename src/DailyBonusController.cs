/*
 * Grants one daily bonus per calendar day and decides whether the bonus popup should appear.
 * TryShowDailyBonusWindow checks the match-3 level, then Initialize fetches the server time and
 * bonus data and passes them to RefreshBonusSystem. RefreshBonusSystem compares today with the
 * stored last-claim date and moves the saved DailyBonusCounter forward, back to the start of its
 * circle, or to zero. CreateReward turns the counter into the indices held in currentCircle and
 * currentDay, and RecieveReward grants the rewards at those indices and sets shouldShowDBPopUp.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;

public class DailyBonusController : IGameUnit
{
    /// <summary>
    /// Set by RecieveReward and cleared on a same-day refresh or when the queued dialog finishes;
    /// an early return from Initialize leaves its previous value untouched.
    /// </summary>
    public bool shouldShowDBPopUp;

    /// <summary>
    /// Set by CreateReward from the counter before it is incremented; RecieveReward reads this and
    /// currentDay, so they must be assigned first.
    /// </summary>
    public int currentCircle;
    public int currentDay;

    public void Initialize()
    {
        var gameServerTime = GameServer.Instance.GetServerTime();
        var data = LoadBonusData();

        // A missing or unreliable server time, or missing bonus data, aborts the whole refresh, so
        // no reward is granted and the saved counter and date stay as they were.
        if (gameServerTime.status != GameServerTimerStatus.Reliable || data == null)
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogError($"GameServerTimerStatus: {gameServerTime.status}");
            }

            return;
        }

        RefreshBonusSystem(data, gameServerTime);
    }

    public DailyBonusData LoadBonusData()
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<DailyBonusData>("settings", "DailyBonusData");
    }

    public int GetLastDailyBonusReceivedDate()
    {
        return MonoSingleton<StorageController>.Instance.Progress.LastTimeUpdatedDailyBonus;
    }

    public string GetNextRewardSpecialNotificationKey()
    {
        var data = LoadBonusData();
        if (data == null)
        {
            return null;
        }
        
        // Example with circleStep 7 and counter 9: circle 1, day 2, the third reward of the second
        // set. Both are computed before the bounds check but used only after it.
        var circle = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter / data.circleStep;
        var day = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter % data.circleStep;

        // Past the last set, for example counter 14 with two sets of 7, there is no next reward
        // and null is returned.
        if (MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter >= data.sets.Count * data.circleStep)
        {
            return null;
        }

        return data.sets[circle].bonus[day].specialNotificationKey;
    }

    public bool IsLocalSystemActivated()
    {
        return
            ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production &&
            ResourceManager.GetGameSettings().activateLocalBonusSystem;
    }

    void CreateReward(DailyBonusData data)
    {
        currentCircle = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter / data.circleStep;
        currentDay = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter % data.circleStep;
        // Incremented after the indices are taken, so counter 0 grants set 0 day 0 and leaves the
        // counter at 1.
        MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter++;
        RecieveReward();
    }

    public void RecieveReward()
    {
        var data = LoadBonusData();
        if (data == null)
        {
            return;
        }

        var bonus = data.sets[currentCircle].bonus[currentDay];
        var gettedReward = bonus.rewards;
        shouldShowDBPopUp = true;

        // Read after CreateReward's increment, so the analytics day is one-based: the first reward
        // of a fresh cycle is reported as daily_bonus_1.
        int day = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter;
        for (int i = 0; i < gettedReward.Count; i++)
        {
            var reward = BaseReward.CreateRewardByRewardData(gettedReward[i]);
            reward.ReceiveReward(new RecieveRewardData(){dontRefreshUI = true});

            //analytics part
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                string location = string.Format("daily_bonus_{0}", day);
                MonoSingleton<AnalyticsController>.Instance.TrackReward(reward, location, "location");
            }
        }

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.SendDailyBonusReceived(day);
        }
    }

    public void PlayRewardAnimation(UIRewardItem rewardItem)
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.PlayRewardAnimation(rewardItem.rewardReference, rewardItem.iconRect);
    }

    void RefreshBonusSystem(DailyBonusData data, GameServerTimerResult serverTime)
    {
        // Offset of the device's local time from UTC, added below so the day boundary follows
        // local midnight.
        TimeSpan difference = DateTime.Now - DateTime.UtcNow;

        // Server time is used unless the local bonus system is active, which only non-production
        // environments allow.
        int timestamp = !IsLocalSystemActivated()
            ? serverTime.value
            : DateTimeUtils.GetCurrentTime();
        var now = DateTimeUtils.UnixTimeToDateTime(timestamp)
            .Add(difference)
            .Date;

        int lastDailyBonusReceived =
            MonoSingleton<StorageController>.Instance.Progress.LastTimeUpdatedDailyBonus;
        // A stored value of zero means no bonus was ever claimed, which is treated as one day
        // since the last claim so the first reward is granted.
        int daysOffset = lastDailyBonusReceived > 0 ? (now - DateTimeUtils.UnixTimeToDateTime(lastDailyBonusReceived).Date).Days : 1;

        int counter = MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter;

        //next day
        if (daysOffset == 1)
        {
            MonoSingleton<StorageController>.Instance.Progress.LastTimeUpdatedDailyBonus =
                DateTimeUtils.DateTimeToUnixTime(now);

            // Once the counter reaches maxDayCount the cycle restarts at zero before the next
            // reward is created.
            if (counter >= data.maxDayCount)
            {
                //reset himself
                MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter = 0;
            }

            CreateReward(data);
            MonoSingleton<StorageController>.Instance.SaveAll(false);
        }
        //more days
        else if (daysOffset == 2)
        {
            //reset day 
            MonoSingleton<StorageController>.Instance.Progress.LastTimeUpdatedDailyBonus =
                DateTimeUtils.DateTimeToUnixTime(now);
            // Restarts the circle that holds the last claimed day. With circleStep 7, counter 10
            // gives 9 / 7 * 7 = 7 and counter 7 gives 6 / 7 * 7 = 0; counter 0 gives -1 / 7, which
            // truncates to 0.
            counter = (counter - 1) / data.circleStep * data.circleStep;
            MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter = counter;
            CreateReward(data);
            MonoSingleton<StorageController>.Instance.SaveAll(false);
        }
        //more days 2
        else if (daysOffset > 2)
        {
            //reset circle
            MonoSingleton<StorageController>.Instance.Progress.LastTimeUpdatedDailyBonus =
                DateTimeUtils.DateTimeToUnixTime(now);
            MonoSingleton<StorageController>.Instance.Progress.DailyBonusCounter = 0;
            CreateReward(data);
            MonoSingleton<StorageController>.Instance.SaveAll(false);
        }
        else
        {
            // Same day, or a date earlier than the last claim: nothing is granted and the popup
            // stays hidden.
            shouldShowDBPopUp = false;
        }
    }

    //inerface implementation
    public void OnGameStart()
    {
    }

    public void OnGameReset()
    {
    }

    public void TryShowDailyBonusWindow()
    {
        if (MonoSingleton<StorageController>.Instance.Progress.Match3Level <
            ResourceManager.GetGameSettings().minMatch3LForDailyBonus) return;

        // Initialize is where the reward is actually granted and saved; the dialog only displays
        // the outcome recorded in shouldShowDBPopUp.
        Initialize();
        if (shouldShowDBPopUp)
        {
            Debug.Log("DailyBonusDialog");
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("DailyBonusDialog", res =>
            {
                shouldShowDBPopUp = false;
            });
        }
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
