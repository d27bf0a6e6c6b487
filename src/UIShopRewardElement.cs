/*
 * Roulette-style reward element for the first ShopReward in a list; it sets a custom image from
 * that reward's UI sprite.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIShopRewardElement : UIBaseRouletteRewardElement
{
    [SerializeField] private Image _customImage;

    public override BaseReward GetRewardFromRewardList(RewardsList rl)
    {
        return rl.Rewards.FirstOrDefault(x => x is ShopReward);
    }

    public override void SetData(BaseReward br)
    {
        base.SetData(br);

        var shopReward = br as ShopReward;
        // Rewards of other types leave the image unchanged.
        if (shopReward == null) return;

        // Unlike the roulette item element, this keeps the image's existing size.
        _customImage.sprite = shopReward.GetUISprite();
    }
}
