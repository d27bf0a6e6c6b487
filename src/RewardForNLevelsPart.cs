using System.Linq;
using UnityEngine;

/// <summary>
/// Gives a reward once levelCount levels have been won during the event. Progress counts the wins
/// and is kept in the save; the reward is claimed from the event window.
/// </summary>
public class RewardForNLevelsPart : EventPart, IPopupActionHanlder
{
    public int levelCount;

    [SerializeField] private BaseRewardPack _reward;

    private bool _rewarded;

    public int Progress { get; private set; }

    public BaseRewardPack Reward
    {
        get { return _reward; }
    }

    public override void OnInit()
    {
    }

    public override void ApplyData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.ApplyData(specialEventSaveItem);
        Progress = specialEventSaveItem.progress;
        _rewarded = specialEventSaveItem.CheckPartFlags(PartsFlags.EverWon);
    }

    public override void UpdateData(SpecialEventSaveItem specialEventSaveItem)
    {
        base.UpdateData(specialEventSaveItem);
        specialEventSaveItem.progress = Progress;
        specialEventSaveItem.SetPartFlags(PartsFlags.EverWon, _rewarded);
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        Progress = 0;
        _rewarded = false;
    }

    /// <summary>
    /// Each completed level counts, up to levelCount.
    /// </summary>
    public override void OnGameEvent(GameEventArgs args)
    {
        base.OnGameEvent(args);
        if (args.eventType == GameEventType.LevelCompleted && Progress < levelCount)
        {
            Progress++;
        }
    }

    /// <summary>
    /// Once all levels are won the reward is given, one time only.
    /// </summary>
    public void OnPopupAction()
    {
        if (_rewarded || Progress < levelCount || _reward == null)
            return;

        _rewarded = true;
        new RewardsList(_reward.GetRewards().ToList()).ReceiveAllRewards(RewardSourceType.Default);
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
    }
}
