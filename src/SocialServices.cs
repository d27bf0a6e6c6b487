/*
 * Static front for achievements and leaderboards. Init loads AchievementsSettings from the
 * settings bundle once and reports auto-complete achievements. The game-event methods look up the
 * matching achievement node and pass it to CompleteAchievement, which reports it only when the
 * platform supports achievements and the player is authenticated. The platform object is created
 * lazily on first use.
 */
using System;
using Assets.Scripts.Core;
using UnityEngine;

public static class SocialServices
{
    private static ISocialServicePlatform _socialServicesPlatform;
    private static AchievementsSettings _achievementsSettings;
    private static bool _isInit;

    public static void Init()
    {
        if (_isInit)
        {
            return;
        }
        // Set before loading so repeat calls return at once. AutoCompleteAchievements checks this
        // flag, so the call below runs only after it is set.
        _isInit = true;
        _achievementsSettings = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AchievementsSettings>("settings",
                                                                                               "AchievementsSettings", true);
        AutoCompleteAchievements();
    }

    public static ISocialServicePlatform SocialServicesPlatform
    {
        get
        {
            // The default platform is the same Android implementation whatever the runtime
            // platform is.
            if(_socialServicesPlatform == null)
            {
                _socialServicesPlatform = GetDefaultSocialServicesPlatform();
            }

            return _socialServicesPlatform;
        }
    }

    private static ISocialServicePlatform GetDefaultSocialServicesPlatform()
    {
        return new AndroidGooglePlaySocialServicesPlatform();
    }

    public static void PostLevelToLeaderBoard(int level)
    {
        string leaderboardId = string.Empty;

        RuntimePlatform platform = Application.platform;
        // Only Android and iPhone pick a leaderboard id; on any other platform the id stays empty
        // and nothing is reported. Init must have run first, since _achievementsSettings is read
        // here.
        if(platform == RuntimePlatform.Android)
        {
            leaderboardId = _achievementsSettings.googlePlayLeaderboardId;
        }
        else if(platform == RuntimePlatform.IPhonePlayer)
        {
            leaderboardId = _achievementsSettings.gameCenterLeaderboardId;
        }

        if(SocialServicesPlatform.IsAuthenticated()
           && !string.IsNullOrEmpty(leaderboardId))
        {
            SocialServicesPlatform.ReportScore(level, leaderboardId, (succes) =>
            {
                Debug.Log("report level to social-succes");
            });
        }

    }

    public static void AutoCompleteAchievements()
    {
        if(!_isInit)
        {
            return;
        }

        if(!SocialServicesPlatform.IsAchievementsSupported())
        {
            return;
        }

        if(!SocialServicesPlatform.IsAuthenticated())
        {
            return;
        }

        // Reports every node whose IsAutoComplete returns true; the callback only logs, and only
        // in debug mode.
        foreach(AchievementNode node in _achievementsSettings.nodes)
        {
            if(node.IsAutoComplete())
            {
                SocialServicesPlatform.ReportProgress(node, (succes) =>
                {
                    if (ResourceManager.GetGeneralSettings().DebugMode)
                    {
                        Debug.LogFormat("Achievement with id {0} was reported {1}", node.GooglePlayId, succes);
                    }
                });
            }
        }
    }

    public static void OnMainLevelCompleted()
    {
        // The level number from the default match-3 manager selects the LevelCompletedAchievement
        // with an equal level. The same number then goes to the leaderboard.
        int level = MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level();

        IAchievement achievement =
            _achievementsSettings.GetNode<LevelCompletedAchievement>(x => x.level == level);

        CompleteAchievement(achievement);

        PostLevelToLeaderBoard(level);
    }

    public static void OnLevelCompleted()
    {
        int levelsInRow = StorageController.Instance.Progress.WinningStreak;

        // Matches the node whose amount equals the current winning streak; for example, a streak
        // of 5 selects a node with amount 5.
        var achievement =
            _achievementsSettings.GetNode<LevelsCompletedInRowAchievement>(x => x.amount == levelsInRow);

        CompleteAchievement(achievement);
    }

    public static void OnLocationCompleted(int index)
    {
        IAchievement achievement =
            _achievementsSettings.GetNode<LocationCompletedAchievement>(x => x.locationIndex == index);

        CompleteAchievement(achievement);
    }

    public static void OnBoosterUnlocked(BoosterType boosterType)
    {
        IAchievement achievement =
            _achievementsSettings.GetNode<BoosterUnlockedAchievement>(x => x.boosterType == boosterType);

        CompleteAchievement(achievement);
    }

    private static void CompleteAchievement(IAchievement achievement)
    {
        // The event methods pass GetNode results through unchecked, so a null here means there is
        // no node to report.
        if(achievement == null)
        {
            return;
        }

        if (!SocialServicesPlatform.IsAchievementsSupported())
        {
            return;
        }

        if (!SocialServicesPlatform.IsAuthenticated())
        {
            return;
        }

        SocialServicesPlatform.ReportProgress(achievement, (succes) =>
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogFormat("Achievement with id {0} was reported {1}", achievement.GooglePlayId, succes);
            }
        });
    }

}
