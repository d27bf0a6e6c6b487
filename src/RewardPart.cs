/*
 * Event part that hands out level-based rewards and remembers the last level rewarded in
 * LasLevelGift. That value is read from and written to the event's save item under SaveKey. When a
 * level of this event's promo type is completed, it checks the reward for that level. If there is
 * one, it loads the reward window and queues a popup. If not, it can show the event in the queue.
 * Methods that mark rewards received change the entries in rewards directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class RewardPart : EventPart
{
    public bool IsShowAfterLevel; 

    public List<RewardEventData> rewards;

    /// <summary>
    /// Level of the last reward handed out. IsGotReward, ApplyRewardForCurrentLevel and
    /// OnLevelCompleted depend on it, and it is saved with the event.
    /// </summary>
    public int LasLevelGift;


    [SerializeField] private AssetBundleGameObject _rewardWindow;
    [SerializeField] private SpecialEventSaveKey SaveKey;

    public override void OnInit()
    {
    }

    public override void ApplyData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.ApplyData(specialEventSaveItem);
        LasLevelGift = specialEventSaveItem.GetValue(SaveKey);
    }

    /// <summary>
    /// Returns the name of the EventItem of the part passed in, not of this part.
    /// </summary>
    public string GetUIText(RewardPart reward)
    {
        return reward.EventItem.name;
    }

    public override void UpdateData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.UpdateData(specialEventSaveItem);

        specialEventSaveItem.SetValue(SaveKey, LasLevelGift);
    }

    /// <summary>
    /// Grants every reward in the pack at this list index, then flags that entry. The index is a
    /// position in rewards, not a level.
    /// </summary>
    public void ApplyReward(int index)
    {
        GetRewardsList(index).ReceiveAllRewards(
            RewardSourceType.Default);
        rewards[index].Received = true;
    }

    public void ReceivedReward(int index)
    {
        rewards[index].Received = true;
    }

    public RewardsList GetRewardsList(int index)
    {
        return new RewardsList(rewards[index].pack.GetRewards().ToList());
    }

    /// <summary>
    /// Returns the first entry whose level matches, or null if no entry has that level.
    /// </summary>
    public RewardsList GetRewardListByLevel(int level)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            if (level == rewards[i].level)
            {
                return new RewardsList(rewards[i].pack.GetRewards().ToList());
            }
        }

        return null;
    }

    public bool IsCompleted()
    {
        // Treats the last entry as the final reward, so it relies on rewards being ordered by
        // level. An empty list throws here.
        return LasLevelGift >= rewards[rewards.Count - 1].level;
    }

    /// <summary>
    /// Not a pure query. On a match it updates LasLevelGift and flags the entry. Example with
    /// levels 3, 5, 8 and LasLevelGift 5: IsGotReward(5) returns false, and IsGotReward(8) returns
    /// true and sets LasLevelGift to 8.
    /// </summary>
    public bool IsGotReward(int level)
    {
        bool isShow = false;

        if (LasLevelGift == level)//player получал награду уже
        {
            isShow = false;
            return isShow;
        }

        // Only the first entry with the given level is flagged; break stops at it.
        for (int i = 0; i < rewards.Count; i++)
        {
            if (level == rewards[i].level)
            {
                isShow = true;

                LasLevelGift = level;
                rewards[i].Received = true;
                break;
            }
            else
            {
                isShow = false;
            }
        }
        return isShow;
    }

    /// <summary>
    /// Grants the rewards for this level, then records the level and flags every entry with it.
    /// Each flagged entry also triggers a refresh of all special events. The level must have an
    /// entry, because the list from GetRewardListByLevel is used directly.
    /// </summary>
    public void ApplyRewardForCurrentLevel(int level)
    {
        var list = GetRewardListByLevel(level);
        list.ReceiveAllRewards(RewardSourceType.Default);
        for (int i = 0; i < rewards.Count; i++)
        {
            if (level == rewards[i].level)
            {
                LasLevelGift = level;

                Debug.LogError(LasLevelGift + " ---- ApplyRewardForCurrentLevel --- current level");

                rewards[i].Received = true;
                MonoSingleton<GameController>.Instance.SpecialEvents.UpdateEvents();
            }
        }
    }

    /// <summary>
    /// Flags one entry without granting anything. Walking from the end, it picks the first entry
    /// not yet received with a level at or below the given one. Example with levels 3, 5, 8 and
    /// nothing received: level 6 skips 8 and flags 5.
    /// </summary>
    public void ApplyRewardByLevel(int level)
    {
        for (int i = (rewards.Count - 1); i >= 0; i--)
        {
            RewardEventData reward = rewards[i];
            if (!reward.Received)
            {
                if (level >= reward.level)
                {
                    reward.Received = true;
                    break;
                }
            }
        }
    }

    public override void OnGameEvent(GameEventArgs args)
    {
        base.OnGameEvent(args);
        // Only LevelCompleted is handled; other event types just go to the base class.
        switch (args.eventType)
        {
            case GameEventType.LevelCompleted:
                var levelCompletedArgs = args as LevelCompletedEventArgs;
                OnLevelCompleted(levelCompletedArgs);
                break;
        }
    }

    private void OnLevelCompleted(LevelCompletedEventArgs levelCompletedArgs)
    {

        // Rewards are checked only when the loaded level has the same promo type as this event's
        // LevelEventPart.
        if (this.EventItem.GetPart<LevelEventPart>().match3Data.promoType !=
            Match3Engine.LevelLoadController.PromoType)
            return;


        // Checks the reward for CurrentLevel minus one. This call also records that level as
        // rewarded.
        if (IsGotReward(Match3Engine.LevelLoadController.CurrentLevel - 1))
        {
            Debug.LogError("OnLevelCompleted");

            var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            // The reward window is loaded over the "GameUI" window. A null result means no popup
            // is queued.
            var windowName = UIMainController.Instance.LoadWindowByPrefab(_rewardWindow.GetSource(), true, gameWindow);

            if (windowName != null)
            {
                // The popup opens the special event window for this event with changed set, at
                // normal priority in the garden scene queue.
                MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(
                    new ShowPopupGameEvent<UISpecialEventWindow>(windowName, x => { x.OpenWindow(EventItem, new UISpecialEventParams { changed = true }); },
                        GameEventsPriority.Normal, System.String.Empty));

            }
        }
        else if (IsShowAfterLevel)
        {
            // Reached when no reward was given for the level, provided IsShowAfterLevel is set.
            EventItem.ShowInQueue();
        }
    }



}
