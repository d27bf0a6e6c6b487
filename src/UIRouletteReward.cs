using System;
using UnityEngine;

/// <summary>
/// A won rewards list laid out as its reward elements, which can fly to their counters.
/// </summary>
public class UIRouletteReward : MonoBehaviour
{
    [SerializeField] private UIBaseRouletteRewardElement[] _elements = new UIBaseRouletteRewardElement[0];

    public void SetData(RewardsList rl)
    {
        foreach (var element in _elements)
        {
            element.SetData(rl);
        }
    }

    /// <summary>
    /// Every shown element flies its reward; callback runs once after the last one has landed.
    /// </summary>
    public void PlayRewardAnimation(RewardAnimController rewardAnim, Action callback)
    {
        var shown = Array.FindAll(_elements, x => x.gameObject.activeSelf && x.Reward != null);
        if (shown.Length == 0)
        {
            EventHelper.SafeCall(callback);
            return;
        }

        int left = shown.Length;
        foreach (var element in shown)
        {
            rewardAnim.PlayRewardAnimation(element.Reward, (RectTransform)element.transform, () =>
            {
                left--;
                if (left == 0)
                {
                    EventHelper.SafeCall(callback);
                }
            });
        }
    }
}
