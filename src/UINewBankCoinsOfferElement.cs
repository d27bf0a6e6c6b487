/*
 * Bank offer element that, after the base update, writes its special offer's coin reward amount
 * into a text field.
 */
using TMPro;
using UnityEngine;

public class UINewBankCoinsOfferElement : UINewBankOfferElement
{
    [SerializeField]private TMP_Text _coinsTextElement;

    public override void UpdateElements()
    {
        base.UpdateElements();

        var coinsRewards = SpecialOffer.RewardsList.GetCoinsReward();

        _coinsTextElement.text = coinsRewards.GetAmount().ToString();
    }
}
