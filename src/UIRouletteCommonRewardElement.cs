/*
 * Roulette reward element for the first RouletteItemReward in a list; it replaces its image with
 * that reward's roulette sprite.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRouletteCommonRewardElement: UIBaseRouletteRewardElement
{
    [SerializeField] private Image _customImage;

    public override BaseReward GetRewardFromRewardList(RewardsList rl)
    {
        return rl.Rewards.FirstOrDefault(x => x is RouletteItemReward);
    }

    public override void SetData(BaseReward br)
    {
        base.SetData(br);

        var rouletteReward = br as RouletteItemReward;
        // Any other reward type keeps only the base display.
        if (rouletteReward == null) return;

        _customImage.sprite = rouletteReward.GetUIRouletteSprite();
        // Resizes the image to the sprite's own pixel size.
        _customImage.SetNativeSize();
    }
}
