/*
 * Shows a bank offer's coins as the previous product's amount plus a bonus badge holding the
 * difference to this offer's coins. For example, old 1000 and new 1200 show "1000" with a "200"
 * badge. Equal amounts hide the badge.
 */
using TMPro;
using UnityEngine;

public class UINewBankAdditionalCoinsOfferElement : UINewBankOfferElement
{
    [SerializeField] private TMP_Text _coinsTextElement;

    [SerializeField] private GameObject _goAdditionalCoinsReward;
    [SerializeField] private TMP_Text _additionalCoinsElement;

    public override void UpdateElements()
    {
        base.UpdateElements();

        var coinsRewardsNew = SpecialOffer.RewardsList.GetCoinsReward();

        // The offer must be a StoreSpecialOffer, because the previous product is read from it.
        StoreSpecialOffer specialOffer = SpecialOffer as StoreSpecialOffer;

        var previousIAPProduct = specialOffer.GetPreviousIapProduct();

        var coinsRewardOld = previousIAPProduct.RewardsList.GetCoinsReward();

        _coinsTextElement.text = coinsRewardOld.GetAmount().ToString();

        int addCoins = coinsRewardsNew.GetAmount() - coinsRewardOld.GetAmount();

        if (addCoins != 0)
        {
            _goAdditionalCoinsReward.SetActive(true);
            _additionalCoinsElement.text = (coinsRewardsNew.GetAmount() - coinsRewardOld.GetAmount()).ToString();
        }
        else
        {
            _goAdditionalCoinsReward.SetActive(false);
        }
    }
}
