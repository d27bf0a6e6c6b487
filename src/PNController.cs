/*
 * Turns reward tokens from push notifications into granted rewards. ReadRewardTokens moves tokens
 * from stored push payloads into saved progress, and the game server supplies the token-keyed
 * reward lists held in _rewardLists. The reward lists are refreshed on game reset and on entering
 * GardenScene. TryReceiveReward consumes the next saved token, finds its rewards list or the
 * default one, grants it and notifies active windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class PNController : IGameUnit
{
    /// <summary>
    /// Null until the first non-null server response arrives; while null, TryReceiveReward reports
    /// ConnectionError and keeps the token.
    /// </summary>
    private Dictionary<string, RewardsList> _rewardLists;

    //event args
    private UIEventsArgs _pnRewardUpdated = new UIEventsArgs(){eventType = UIEventType.PNRewardUpdated};

    public PNController()
    {
    }

    public void OnGameReset()
    {
        ReadRewardTokens();
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        if ("GardenScene".Equals(levelName))
        {
            UpdateRewardsList();
        }
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public void ReadRewardTokens()
    {
        if (!MonoSingleton<StorageController>.HasInstance)	
        {
            return;
        }
        var pnData = MonoSingleton<RemoteNotifications>.Instance.ReadPNData();
        foreach (var data in pnData)
        {
            if (data.ContainsKey("reward_token"))
            {
                string token = data["reward_token"];
                MonoSingleton<StorageController>.Instance.Progress.AddRewardToken(token);
            }
        }
        // Push data is cleared after its tokens are copied, so the same payload is not added again
        // on the next read.
        MonoSingleton<RemoteNotifications>.Instance.ClearPNData();

        UpdateRewardsList();
        RaisePnRewardUpdated();
    }

    public bool IsPNReward()
    {
        if (!MonoSingleton<StorageController>.HasInstance)
        {
            return false;
        }
        string token = MonoSingleton<StorageController>.Instance.Progress.GetNextRewardToken();
        return !string.IsNullOrEmpty(token);
    }

    public PNGetRewardResult TryReceiveReward(out RewardsList rl)
    {
        rl = null;
        string token = MonoSingleton<StorageController>.Instance.Progress.GetNextRewardToken();
        if (string.IsNullOrEmpty(token))
        {
            return PNGetRewardResult.TokenIsEmpty;
        }
        if (_rewardLists == null)
        {
            return PNGetRewardResult.ConnectionError;
        }
        rl = GetRewardListByToken(token);
        // A token with no list and no default entry is removed anyway so it cannot block later
        // tokens, and RewardNotFound is returned.
        if (rl == null)
        {
            MonoSingleton<StorageController>.Instance.Progress.RemoveRewardToken(token);
            RaisePnRewardUpdated();
            return PNGetRewardResult.RewardNotFound;
        }
        // The token is removed before the rewards are granted.
        MonoSingleton<StorageController>.Instance.Progress.RemoveRewardToken(token);
        rl.ReceiveAllRewards(RewardSourceType.Default);
        RaisePnRewardUpdated();

        // send analytics event
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackReward(rl, token, "push");
        }
        return PNGetRewardResult.Success;
    }

    private RewardsList GetRewardListByToken(string token)
    {
        if (_rewardLists.ContainsKey(token))
        {
            return _rewardLists[token];
        }
        // Any unknown token falls back to the default entry when the server supplied one.
        if (_rewardLists.ContainsKey("default"))
        {
            return _rewardLists["default"];
        }
        return null;
    }

    private void RaisePnRewardUpdated()
    {
        UIMainController.Instance.NotifyActiveWindows(_pnRewardUpdated);
    }

    private void UpdateRewardsList()
    {
        GameServer.Instance.GetPNRewards(OnRewardDataReceived);
    }

    private void OnRewardDataReceived(IEnumerable<PNRewardDTO> data)
    {
        if (data == null)
        {
            return;
        }
        // Replaces the whole mapping; duplicate keys in the response make ToDictionary throw, and
        // the previous lists stay in place.
        _rewardLists = data.ToDictionary(x => x.key, x => new RewardsList(x.rewards));
    }
}
