using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using GameUtils;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The daily challenges: sequences of match-3 levels with rewards, read from the settings bundle's
/// "DailyChallenges" json ({"challenges": [{"id", "type", "asset", "lvl", "maxlvl", "replayable",
/// "start", "end"}]}, times in milliseconds; "asset" names the challenge's DailyChallengeSO). The
/// player's progress is kept in the save's daily challenge history.
/// </summary>
public class DailyChallengeSystem : IGameUnit
{
    [Flags]
    public enum FUEsStep
    {
        None = 0,
        OpenedDCWindow = 1,
        PreWin = 2,
        WonDc = 4,
        ClosedChestPopUp = 8,
        FedHisDog = 16
    }

    [Flags]
    public enum FUEsPlantStep
    {
        None = 0
    }

    private readonly List<DailyChallenge> _challenges = new List<DailyChallenge>();
    private readonly UIEventsArgs _challengeUpdatedArgs = new UIEventsArgs { eventType = UIEventType.ChallengeUpdated };
    private DailyChallenge _current;

    public void OnGameStart()
    {
    }

    public void OnGameReset()
    {
        _challenges.Clear();
        _current = null;
        var asset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<TextAsset>("settings", "DailyChallenges", true);
        if (asset == null)
        {
            return;
        }
        var list = JSONNode.Parse(asset.text)["challenges"].AsArray;
        for (int i = 0; list != null && i < list.Count; i++)
        {
            var challenge = CreateChallenge(list[i]);
            if (challenge.DCSO != null)
            {
                _challenges.Add(challenge);
            }
        }
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public DailyChallenge GetDailyChallengeById(string id)
    {
        return _challenges.FirstOrDefault(x => x.Id == id);
    }

    /// <summary>
    /// The challenge being played: the last one played while it stays available, else the first
    /// available one, else the last one played.
    /// </summary>
    public DailyChallenge GetCurrentPlayingChallenge()
    {
        if (_current == null || !_current.IsAvailable())
        {
            _current = _challenges.FirstOrDefault(x => x.IsAvailable()) ?? _current;
        }
        return _current;
    }

    public void ChangeFUEStep(FUEsStep step)
    {
        MonoSingleton<StorageController>.Instance.DCHistory.FUEStep |= (int)step;
    }

    public void ShowFUE(string fueName, DCFUEParams fueParams)
    {
        MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName(fueName, false, fueParams);
    }

    /// <summary>
    /// Rechecks every challenge's expiry and tells the windows.
    /// </summary>
    public void UpdateChallenges()
    {
        UpdateChallangesInfo();
        UIMainController.Instance.NotifyActiveWindows(_challengeUpdatedArgs);
    }

    /// <summary>
    /// Rechecks every challenge's expiry without telling the windows.
    /// </summary>
    public void UpdateChallangesInfo()
    {
        foreach (var challenge in _challenges)
        {
            challenge.RecalculateExpired();
        }
        var current = GetCurrentPlayingChallenge();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").notificationsPanel.SetChallengeIcon(current != null && current.IsAvailable() ? current : null);
    }

    /// <summary>
    /// Tells the windows when a timed challenge has just expired.
    /// </summary>
    public void UpdateTimedChallenges()
    {
        bool expired = false;
        foreach (var challenge in _challenges.Where(x => x.IsTimedOffer()))
        {
            expired |= challenge.CheckExpiredNow();
        }
        if (expired)
        {
            UIMainController.Instance.NotifyActiveWindows(_challengeUpdatedArgs);
        }
    }

    /// <summary>
    /// A won level of the challenge unlocks its next one; the last one completes it. Back in the
    /// garden the challenge's map shows the progress, then the reward of the level count reached
    /// (paid here) is shown.
    /// </summary>
    public void OnLevelFinished()
    {
        var challenge = GetCurrentPlayingChallenge();
        if (challenge == null || challenge.CurrentState == DailyChallengeState.Completed)
        {
            return;
        }
        challenge.AddCurrentUnlockCount();
        int count = challenge.GetCurrentMatch3UnlockCount();
        if (count >= challenge.Match3LevelListLength())
        {
            challenge.CurrentState = DailyChallengeState.Completed;
        }
        else if (challenge.CurrentState == DailyChallengeState.None)
        {
            challenge.CurrentState = DailyChallengeState.Progress;
        }
        var queue = MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue;
        queue.Enqueue(new ShowPopupGameEvent<UIChallengesProgressPopup>(UIConstants.POPUP_CHALLENGE_PROGRESS, w =>
        {
            w.SetData(challenge, true);
            w.OpenWindow();
        }));
        var rewardLevels = challenge.GetRewardLevels();
        if (rewardLevels != null && rewardLevels.Contains(count))
        {
            var data = challenge.GetRewardByLevelNumber(count);
            var reward = BaseReward.CreateRewardByType(data.type, data.amount, data.reqName, data.additionalName);
            reward.ReceiveReward();
            queue.Enqueue(new ShowPopupGameEvent<UIChallengeRewardPopUp>(UIConstants.POPUP_CHALLENGE_REWARD, w =>
            {
                w.SetData(challenge, data, reward);
                w.OpenWindow();
            }));
        }
        UIMainController.Instance.NotifyActiveWindows(_challengeUpdatedArgs);
    }

    /// <summary>
    /// A failed level leaves the challenge's progress as it is.
    /// </summary>
    public void OnLevelFailed()
    {
    }

    /// <summary>
    /// Challenges waiting for this quest may become available.
    /// </summary>
    public void OnQuestCompleted(Quest quest)
    {
        if (_challenges.Any(x => quest.Id.Equals(x.DCSO.completedQuestId)))
        {
            UIMainController.Instance.NotifyActiveWindows(_challengeUpdatedArgs);
        }
    }

    /// <summary>
    /// Queues the quest a reward plays in the garden.
    /// </summary>
    public void TryPlayChallengeAction(string questName)
    {
        if (!string.IsNullOrEmpty(questName))
        {
            MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(new RunQuestGameEvent(questName));
        }
    }

    /// <summary>
    /// The first time an available challenge is seen in the garden, its start quest is queued and
    /// the challenge is in progress.
    /// </summary>
    public void TryPlayStartChallengeAction()
    {
        UpdateChallangesInfo();
        var challenge = GetCurrentPlayingChallenge();
        if (challenge == null || !challenge.IsAvailable() || challenge.CurrentState != DailyChallengeState.None)
        {
            return;
        }
        challenge.CurrentState = DailyChallengeState.Progress;
        TryPlayChallengeAction(challenge.DCSO.startActionName);
    }

    private static DailyChallenge CreateChallenge(JSONNode json)
    {
        return new DailyChallenge
        {
            Id = json["id"],
            Type = DailyChallengeExtensions.GetCurrencyType((string)json["type"] ?? "unknown"),
            MinMatch3Level = json["lvl"].AsInt,
            MaxMatch3Level = json["maxlvl"].AsInt,
            IsReplayable = json["replayable"].AsBool,
            StartTime = ReadTime(json["start"]),
            EndTime = ReadTime(json["end"]),
            DCSO = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<DailyChallengeSO>("settings", json["asset"], true)
        };
    }

    private static int ReadTime(JSONNode value)
    {
        long ms;
        return long.TryParse(value, out ms) ? (int)(ms / 1000) : 0;
    }
}
