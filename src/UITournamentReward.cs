/*
 * Reward box view. Idle and SetReward switch animator states. SetReward fills the roulette reward
 * view, then after _animDelay seconds fires the start callback and plays the reward animation into
 * the game UI's RewardAnimation target, passing the finish callback along.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class UITournamentReward : MonoBehaviour
{

	[SerializeField] private UIRouletteReward _reward;
    public UIRouletteReward Reward
    {
        set { _reward = value; }
    }

    [SerializeField]
    private Animator _animator;
    private float _animDelay = 0f;

    public void Idle()
    {
        _animator.Play("IdleBox");
    }

	public void SetReward(RewardsList rl, Action callbackStartAnimation, Action callbackFinishAnimation)
	{
        _animator.Play("OpenBox");
        _reward.SetData(rl);

        InvokeHelper.Invoke(() =>
        {
            PlayRewardAnimation(callbackStartAnimation, callbackFinishAnimation);
        },
            _animDelay
        );
    }

    void PlayRewardAnimation(Action callbackStartAnimation, Action callbackFinishAnimation)
    {
        // The start callback runs before the reward animation; FUETournamentResultDialog closes
        // itself at this point.
        if (callbackStartAnimation != null)
            callbackStartAnimation();

        var rewardAnim = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation;
        _reward.PlayRewardAnimation(rewardAnim, callbackFinishAnimation);
    }
}
