using UnityEngine;

/// <summary>
/// The roulette: bubbles show the prizes; with a spin available they turn to question marks, a
/// tapped bubble spins, bursts and its prize flies to the counters.
/// </summary>
public class UIRouletteWindow : UIPopupWindow
{
    [SerializeField] private UIRouletteBubbles _bubbles;
    [SerializeField] private UIRouletteAnimationSettings _animSettings;
    [SerializeField] private UIRouletteReward _reward;

    private Roulette _roulette;
    private RouletteSector _sector;

    public void OpenRoulette(Roulette roulette)
    {
        _roulette = roulette;
        _reward.gameObject.SetActive(false);
        _bubbles.SetData(this, _animSettings);
        OpenWindow();
        UpdateBubbles();
    }

    /// <summary>
    /// Without a spin to use the tap does nothing.
    /// </summary>
    public void OnBubbleClick(UIRouletteBubble bubble)
    {
        RouletteSector sector;
        if (!MonoSingleton<GameController>.Instance.Roulette.Spin(_roulette, out sector) || sector == null)
            return;

        _sector = sector;
        _bubbles.BlowUpBubble(bubble);
    }

    public void ShowReward()
    {
        _reward.gameObject.SetActive(true);
        _reward.SetData(_sector.GetRewardList());
        var rewardAnim = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation;
        _reward.PlayRewardAnimation(rewardAnim, () =>
        {
            _reward.gameObject.SetActive(false);
            UpdateBubbles();
        });
    }

    private void UpdateBubbles()
    {
        if (MonoSingleton<GameController>.Instance.Roulette.IsFreeSpin(_roulette))
        {
            _bubbles.ShowQuestions();
        }
        else
        {
            _bubbles.ShowImages();
        }
    }
}
