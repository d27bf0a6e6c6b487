/*
 * Reward placeholder that shows either a free text or an amount formatted by fmtRewardAmount; for
 * example, 3 gives x3.
 */
using UnityEngine;
using TMPro;

public class UISpecialOfferReward : MonoBehaviour 
{
	[SerializeField] private GameObject _rewardAmountElement;
	[SerializeField] private TMP_Text _rewardTextElement;
	[SerializeField] private bool _hideCounterForSingle;

    [SerializeField] private string fmtRewardAmount = "x{0}";

	public void SetAmount(int amount)
	{
		if (_rewardAmountElement)
		{
			// The counter hides only when _hideCounterForSingle is set and amount is 1 or less;
			// the text is set either way.
			_rewardAmountElement.SetActive(!_hideCounterForSingle || amount > 1);
		}

		_rewardTextElement.text = string.Format(fmtRewardAmount, amount);
	}

	public void SetText(string text)
	{
		_rewardTextElement.text = text;
	}
}
