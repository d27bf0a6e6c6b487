using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// An event popup that sets itself up for its event when initialised. Where it holds a progress text
/// and a rewards root, it shows how far the event has come toward its last goal (for example "2/8")
/// and the rewards on the way: the line's chests, the pack of a reward for won levels, the streak's
/// gifts, else the reward part's packs.
/// </summary>
public class UISpecialEventPopup : UIEventWindow
{
    [SerializeField] private TMP_Text _progressTextElement;
    [SerializeField] private RectTransform _rewardsRoot;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        OnInit(item);
    }

    protected virtual void OnInit(SpecialEventItem specialEvent)
    {
        if (_progressTextElement == null)
        {
            return;
        }

        var linePart = specialEvent.GetPart<LineEventPart>();
        var levelsPart = specialEvent.GetPart<RewardForNLevelsPart>();
        var streakPart = specialEvent.GetPart<StreakEventPart>();
        var rewardPart = specialEvent.GetPart<RewardPart>();
        if (linePart != null)
        {
            ShowProgress(linePart.ProgressLevels, linePart.rewards.Last().level, linePart.rewards.Select(x => x.pack));
        }
        else if (levelsPart != null)
        {
            ShowProgress(levelsPart.Progress, levelsPart.levelCount, new[] { levelsPart.Reward });
        }
        else if (streakPart != null)
        {
            // Past its last gift the streak pays the last pack again, so its progress stops there.
            ShowProgress(Mathf.Min(streakPart.ProgressLevels, streakPart.Packs.Count), streakPart.Packs.Count, streakPart.Packs);
        }
        else
        {
            ShowProgress(rewardPart.LasLevelGift, rewardPart.rewards.Last().level, rewardPart.rewards.Select(x => x.pack));
        }
    }

    private void ShowProgress(int progress, int goal, IEnumerable<BaseRewardPack> packs)
    {
        _progressTextElement.text = string.Format("{0}/{1}", progress, goal);
        foreach (BaseReward reward in packs.SelectMany(x => x.GetRewards()))
        {
            GameObject prefab = ResourceManager.GetResource<GameObject>(Constants.PATH_TO_UI_REWARD_PREFABS, reward.GetUIPrefabName());
            Instantiate(prefab, _rewardsRoot, false).GetComponent<UIRewardItem>().SetReward(reward, true);
        }
    }
}
