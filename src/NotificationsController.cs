using System;

public class NotificationsController
{
    private INotificationSystem _notificationSystem;

    public NotificationsController()
    {
        _notificationSystem = GetNotificationSystem();
        if (_notificationSystem != null)
        {
            _notificationSystem.RegisterForNotifications();
            _notificationSystem.CancelAllLocalNotifications();
        }
    }

    public void ScheduleAllLocalNotifications()
    {
        ScheduleHeartsRecoveryNotifications();
        ScheduleMissingForNDaysNotifications();
        ScheduleDailyBonusNotifications();
        ScheduleTournamentNotifications();
    }

    public void ScheduleLocalNotification(LocalNotification localNotification)
    {
        if (_notificationSystem != null)
        {
            _notificationSystem.ScheduleLocalNotification(localNotification);
        }
    }

    public void CancelAllLocalNotifications()
    {
        if (_notificationSystem != null)
        {
            _notificationSystem.CancelAllLocalNotifications();
        }
    }

    private INotificationSystem GetNotificationSystem()
    {
#if UNITY_IPHONE       
        return new IOSNotificationSystem();
#else
        return new AndroidNotificationSystem();
#endif
    }

    private void ScheduleTestNotification(int seconds)
    {
        int unixFireTime = DateTimeUtils.GetCurrentTime() + seconds;

        LocalNotification localNotification = new LocalNotification(Language.Get("HeartsRecovered.Title", "Notifications"), Language.Get("HeartsRecovered.Text", "Notifications"), unixFireTime, "hearts");

        ScheduleLocalNotification(localNotification);
    }

    private void ScheduleHeartsRecoveryNotifications()
    {
        int unixFireTime;
        if (MonoSingleton<GameController>.Instance.IsWaitingForNextHeart(out unixFireTime))
        {
            LocalNotification localNotification = new LocalNotification(Language.Get("HeartsRecovered.Title", "Notifications"), Language.Get("HeartsRecovered.Text", "Notifications"), unixFireTime, "hearts");

            ScheduleLocalNotification(localNotification);
        }
    }

    private void ScheduleMissingForNDaysNotifications()
    {
        foreach (int rewardDay in ResourceManager.GetGameSettings().rewardDays)
        {
            ScheduleMissingForNDaysNotification(rewardDay);
        }
    }

    private void ScheduleMissingForNDaysNotification(int rewardDay)
    {
        int secondsToAdd = (rewardDay * 24 * 60 * 60);

        LocalNotification localNotification = new LocalNotification(Language.Get("MissingForNDays.Title", "Notifications"), Language.Get("MissingForNDays.Text", "Notifications"), (DateTimeUtils.GetCurrentTime() + secondsToAdd), "missing");

        ScheduleLocalNotification(localNotification);
    }

    private void ScheduleDailyBonusNotifications()
    {
        if (MonoSingleton<GameController>.Instance.DailyBonus == null)
        {
            return;
        }

        DailyBonusData data = MonoSingleton<GameController>.Instance.DailyBonus.LoadBonusData();

        if (!data.enableNotifications)
        {
            return;
        }

        int lastDailyBonusReceivedTime = MonoSingleton<GameController>.Instance.DailyBonus.GetLastDailyBonusReceivedDate();
        if (lastDailyBonusReceivedTime <= 0)
        {
            return;
        }

        //Check sources
        GameServerTimerResult timeResult = GameServer.Instance.GetServerTime();
        if (timeResult.status != GameServerTimerStatus.Reliable)
        {
            return;
        }

        TimeSpan delta = DateTime.Now - DateTime.UtcNow;

        DateTime time;

        DateTime suteTime = DateTimeUtils.UnixTimeToDateTime(lastDailyBonusReceivedTime);
        time = suteTime.Subtract(delta);

        int curTime = !MonoSingleton<GameController>.Instance.DailyBonus.IsLocalSystemActivated() ? timeResult.value : DateTimeUtils.GetCurrentTime();                                                  


        int timeDelta = curTime - DateTimeUtils.DateTimeToUnixTime(time);
        int secondsTillReward = DateTimeUtils.GetCurrentTime() - timeDelta + data.notificationDeltaTime;

        if (secondsTillReward <= 0)
        {
            return;
        }
        
        string specialKey = MonoSingleton<GameController>.Instance.DailyBonus.GetNextRewardSpecialNotificationKey();
        if (string.IsNullOrEmpty(specialKey))
        {
            specialKey = "DailyBonus";
        }
            
        LocalNotification localNotification = new LocalNotification (Language.Get(specialKey + ".Title", "Notifications"),
        Language.Get(specialKey + ".Text", "Notifications"), secondsTillReward, "daily");

        ScheduleLocalNotification(localNotification);
    }

    private void ScheduleTournamentNotifications()
    {
        if (!MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
        {
            return;
        }

        //Check sources
        GameServerTimerResult timeResult = GameServer.Instance.GetServerTime();
        if (timeResult.status != GameServerTimerStatus.Reliable)
        {
            return;
        }

        M3Tournament tournament = MonoSingleton<GameController>.Instance.M3Tournaments.GetFirstEndingTournament(false);

        if (tournament == null)
        {
            return;
        }

        int deltaMinutes = ResourceManager.GetTournamentSettings().minutesToShowIcon;
        int secondsTillNotification = tournament.EndTournamentTime - timeResult.value - (deltaMinutes * Constants.SEC_IN_MINUTE);

        if (secondsTillNotification <= 0)
        {
            return;
        }
        LocalNotification localNotification = new LocalNotification(Language.Get("Tournament.Title", "Notifications"),
            Language.Get("Tournament." + tournament.Type + ".Text", "Notifications"), DateTimeUtils.GetCurrentTime() + secondsTillNotification, "tour");
		localNotification.SetChannel("Tournaments", "Tournaments");

        ScheduleLocalNotification(localNotification);
    }
}
