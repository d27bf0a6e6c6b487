using System;
using UnityEngine;

/// <summary>
/// The line event's reward panel: the chest lands on ChestRoot, opens, and its rewards fly to
/// their counters after a delay.
/// </summary>
public class UILineEventReward : MonoBehaviour
{
    [SerializeField] private Transform _chestRoot;
    [SerializeField] private UIRouletteReward _reward;
    [SerializeField] private float _rewardAnimationDelay = 1f;

    public Transform ChestRoot
    {
        get { return _chestRoot; }
    }

    public UIRouletteReward Reward
    {
        get { return _reward; }
    }

    public void PlayRewardAnimationWithDelay(Action callback)
    {
        InvokeHelper.Invoke(() =>
        {
            var rewardAnim = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation;
            _reward.PlayRewardAnimation(rewardAnim, callback);
        }, _rewardAnimationDelay);
    }
}
