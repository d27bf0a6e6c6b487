using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a reward holds, shown beside the icon tapped. Params: an M3TournamentReward or a
/// RewardEventData, and the RectTransform to show it at.
/// </summary>
public class DetailRewardDialog : BaseDialog
{
    [SerializeField]
    private RectTransform _panel;
    [SerializeField]
    private RectTransform _rewardsRoot;

    protected override void OnOpen(params object[] param)
    {
        IEnumerable<BaseReward> rewards = param[0] is M3TournamentReward tournamentReward
            ? new RewardsList(tournamentReward.rewards).Rewards
            : ((RewardEventData)param[0]).pack.GetRewards();
        foreach (BaseReward reward in rewards)
        {
            GameObject prefab = ResourceManager.GetResource<GameObject>(Constants.PATH_TO_UI_REWARD_PREFABS, reward.GetUIPrefabName());
            UIRewardItem item = Instantiate(prefab, _rewardsRoot, false).GetComponent<UIRewardItem>();
            item.SetReward(reward, true);
        }
        _panel.position = ((RectTransform)param[1]).position;
    }
}
