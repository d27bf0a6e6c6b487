/*
 * Shows each reward of an already received quest as a reward item and, on close, tells the open
 * windows to refresh their coins, stars and hearts. OnOpen expects param[0] to be a RewardsList;
 * each reward names its own prefab through GetUIPrefabName, and the copy is placed under
 * _rewardsRoot.
 */
using UnityEngine;

/// <summary>
/// The rewards of a completed quest, already received. Param: the RewardsList.
/// </summary>
public class QuestRewardDialog : BaseDialog
{
    [SerializeField]
    private RectTransform _rewardsRoot;

    protected override void OnOpen(params object[] param)
    {
        foreach (BaseReward reward in ((RewardsList)param[0]).Rewards)
        {
            // Each reward picks its prefab from the reward prefab folder by its own name, so
            // different reward kinds can use different items.
            GameObject prefab = ResourceManager.GetResource<GameObject>(Constants.PATH_TO_UI_REWARD_PREFABS, reward.GetUIPrefabName());
            UIRewardItem item = Instantiate(prefab, _rewardsRoot, false).GetComponent<UIRewardItem>();
            item.SetReward(reward, true);
        }
    }

    public override void Close()
    {
        // The rewards were received without refreshing the counters.
        UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
        {
            eventType = UIEventType.CoinsUpdated,
            NewValue = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins)
        });
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.StarsUpdated });
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.HeartsUpdated });
        base.Close();
    }
}
