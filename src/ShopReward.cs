using UnityEngine;

/// <summary>
/// Reward that unlocks a shop lot by id and looks its element up in MagicBox for the sprite, the
/// roulette check and analytics. Unlocking happens in two steps: ReceiveReward unlocks the lot
/// silently and reports it, and DoPostAction then completes the unlock.
/// </summary>
public class ShopReward : BaseReward
{
    string _lotId;

    /// <summary>
    /// The amount is fixed at 0, so the lot id alone decides what is granted.
    /// </summary>
    public ShopReward(string lotId) : base(0, RewardType.ShopItem)
    {
        _lotId = lotId;
    }

    public Sprite GetUISprite()
    {
        var element = MonoSingleton<GameController>.Instance.MagicBox.GetShopElementById(_lotId);
        if(element == null)
            return null;
        return element.Sprite;
    }

    public override string GetAnalyticsName()
    {
        return "shop_"+_lotId;
    }

    public override string GetUIPrefabName()
    {
        return "shopitem";
    }

    public override bool IsReceivableFromRoulette()
    {
        var element = MonoSingleton<GameController>.Instance.MagicBox.GetShopElementById(_lotId);
        if (element == null)
        {
            Debug.LogErrorFormat("Shop Element with id {0} has not been found", _lotId);
            return false;
        }
        return element.CanReceiveAsReward();
    }

    public override void ReceiveReward(RecieveRewardData recieveData = default)
    {
        MonoSingleton<GameController>.Instance.MyShop.UnlockLotSilent(_lotId);

        var element = MonoSingleton<GameController>.Instance.MagicBox.GetShopElementById(_lotId);
        // Tracking runs only when the element exists and an analytics instance is present. The
        // unlock above happens either way, and a null sourceTypeId is reported as none.
        if (element != null && MonoSingleton<AnalyticsController>.HasInstance)
        {
            SourceParameters srcParameters = new SourceParameters
            {
                sourceId = "reward",
                sourceTypeId = recieveData.sourceTypeId ?? "none"
            };
            MonoSingleton<AnalyticsController>.Instance.TrackCustomizeLocation(element, srcParameters);
        }
    }

    public override void DoPostAction()
    {
        MonoSingleton<GameController>.Instance.MyShop.UnlockLotComplete(_lotId);
    }
}
