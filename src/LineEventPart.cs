using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Event part of a progress line: each level won moves the player one step along it, and reaching
/// a reward's level makes that reward pending until the window takes it. The progress and the
/// number of rewards taken are kept in the save.
/// </summary>
[Serializable]
public class LineEventPart : EventPart
{
    /// <summary>
    /// A reward reached and not yet taken.
    /// </summary>
    public class PendingReward
    {
        public int index;
        public RewardsList rewardsList;
    }

    /// <summary>
    /// Ascending progress values where the line's segments end.
    /// </summary>
    public List<int> checkPoints = new List<int>();

    /// <summary>
    /// Rewards in line order, each reached at its level of progress.
    /// </summary>
    public List<RewardEventData> rewards = new List<RewardEventData>();

    [SerializeField] private SpecialEventSaveKey _saveKey;

    private int _rewardsTaken;

    public int ProgressLevels { get; private set; }

    public override void OnInit()
    {
    }

    public override void ApplyData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.ApplyData(specialEventSaveItem);
        ProgressLevels = specialEventSaveItem.progress;
        _rewardsTaken = specialEventSaveItem.GetValue(_saveKey);
        for (int i = 0; i < rewards.Count; i++)
        {
            rewards[i].Received = i < _rewardsTaken;
        }
    }

    public override void UpdateData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.UpdateData(specialEventSaveItem);
        specialEventSaveItem.progress = ProgressLevels;
        specialEventSaveItem.SetValue(_saveKey, _rewardsTaken);
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        ProgressLevels = 0;
        _rewardsTaken = 0;
        rewards.ForEach(x => x.Received = false);
    }

    public override void OnGameEvent(GameEventArgs args)
    {
        base.OnGameEvent(args);
        if (args.eventType == GameEventType.LevelCompleted && !IsCompleted())
        {
            ProgressLevels++;
        }
    }

    public bool IsCompleted()
    {
        return _rewardsTaken >= rewards.Count;
    }

    public IEnumerable<int> GetProgressCheckPoints()
    {
        return checkPoints;
    }

    public RewardEventData GetRewardData(int index)
    {
        return rewards[index];
    }

    /// <summary>
    /// The next reward when its level is reached, else null.
    /// </summary>
    public PendingReward GetPendingReward()
    {
        if (IsCompleted() || ProgressLevels < rewards[_rewardsTaken].level)
        {
            return null;
        }
        return new PendingReward
        {
            index = _rewardsTaken,
            rewardsList = new RewardsList(rewards[_rewardsTaken].pack.GetRewards().ToList())
        };
    }

    /// <summary>
    /// Grants the pending reward, if any, and moves on to the next one.
    /// </summary>
    public void TakePendingReward()
    {
        var pending = GetPendingReward();
        if (pending == null)
        {
            return;
        }
        pending.rewardsList.ReceiveAllRewards(RewardSourceType.Default);
        rewards[pending.index].Received = true;
        _rewardsTaken++;
    }

    /// <summary>
    /// Sets the progress directly (cheats).
    /// </summary>
    public void SetupProgres(int progress)
    {
        ProgressLevels = progress;
    }
}
