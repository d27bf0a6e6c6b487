/*
 * Bank entry for one special offer that fills texts, percent, a countdown timer and a row of
 * reward placeholders built from asset bundle prefabs. Initialize with a new offer rebuilds
 * everything; with the offer already shown, it only refreshes texts and percent and keeps the
 * reward objects and timer. Coin rewards are filtered out both when building placeholders and when
 * refreshing their texts.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class UINewBankOfferElement : MonoBehaviour 
{
	[SerializeField] private TMP_Text _titleTextElement;
	[SerializeField] private TMP_Text _descriptionTextElement;
	[SerializeField] private TMP_Text _buttonTextElement;
	[SerializeField] private GameObject _oldPriceElement;
	[SerializeField] private TMP_Text _oldPriceTextElement;
	[SerializeField] private TMP_Text _newPriceTextElement;
	[SerializeField] private GameObject _percentRoot;
	[SerializeField] private TMP_Text _percentTextElement1;
	[SerializeField] private TMP_Text _percentTextElement2;
	[SerializeField] private UIAdvancedLayoutGroup _rewardsLayourGroup;
	[SerializeField] private GameObject _timerElement;
	[SerializeField] private UIUpdater _timerUpdater;
	[SerializeField] private TMP_Text _timerTextElement;
	[SerializeField] private UIThematicOfferVariants _thematicVariants;

	/// <summary>
	/// Reward placeholders created by UpdateRewardsElements, in the order of the filtered rewards;
	/// this element destroys them on each rebuild.
	/// </summary>
	private List<UISpecialOfferReward> _layoutElements = new List<UISpecialOfferReward>();

    public SpecialOffer SpecialOffer;
	protected SpecialOfferSO _specialOfferSO;

	public UINewBankOfferElement GetThematicPrefab()
	{
		return _thematicVariants.GetThematicPrefab();
	}

	public void OnBuyButtonClick()
	{
		SpecialOffer.Use();
	}

	public void Initialize(SpecialOffer specialOffer, SpecialOfferSO specialOfferSO) 
	{
		// Reference comparison: the same offer object skips the reward rebuild and the timer
		// restart.
		if (SpecialOffer == specialOffer)
		{
			UpdateTexts();
			UpdatePercentElements();
			return;
		}

		SpecialOffer = specialOffer;
		_specialOfferSO = specialOfferSO;
		UpdateElements();
	}

	public virtual void UpdateElements()
	{
		UpdateTexts();
		UpdatePercentElements();
		UpdateTimerElemets();
		UpdateRewardsElements();
	}

	private void UpdateTexts()
	{
		_titleTextElement.text = _specialOfferSO.GetLocalizedTitleText();
		_descriptionTextElement.text = _specialOfferSO.GetLocalizedDescriptionText();
		_buttonTextElement.text = _specialOfferSO.GetLocalizedButtonText();
		_oldPriceTextElement.text = SpecialOffer.GetLocalizedOldPriceText();
		_newPriceTextElement.text = SpecialOffer.GetLocalizedNewPriceText();

		if (_oldPriceElement != null)
		{
			bool showPrevPrice = true;
			var storeSpecialOffer = SpecialOffer as StoreSpecialOffer;
			if (storeSpecialOffer != null)
			{
				// A store offer shows the old price only when its USD price differs from the
				// previous product's; for example, 4.99 against 4.99 hides it.
				showPrevPrice = storeSpecialOffer.GetUSDPrice() != storeSpecialOffer.GetPreviousIapProduct().PriceUSD;
			}

			_oldPriceElement.SetActive(showPrevPrice);
		}

		if (_rewardsLayourGroup != null)
		{
			//no need coins in this version
			List<BaseReward> rewards = SpecialOffer.RewardsList.Rewards.Where(x => !(x is CoinsReward)).ToList();
			// Stops at the shorter list, so any extra rewards or placeholders keep their current
			// text.
			for (int i = 0; i < _layoutElements.Count && i < rewards.Count; i++)
			{
				var placeholder = _layoutElements[i];
				placeholder.SetText(rewards[i].GetUIText());
			}
		}
	}

	private void UpdatePercentElements()
	{
		if (_percentRoot != null)
		{
			// The percent badge shows only for a discount above zero.
			_percentRoot.SetActive(SpecialOffer.Percent > 0);
		}
		_percentTextElement1.text = SpecialOffer.GetPercentText();
		_percentTextElement2.text = _specialOfferSO.GetLocalizedPercentText();
	}

	private void UpdateTimerElemets()
	{
		if (_timerElement != null)
		{
			if (SpecialOffer.IsTimedOffer())
			{
				// Ticks once per second through UpdateTimerText.
				_timerUpdater.StartUpdater(UpdateTimerText, 1.0f);
				_timerElement.SetActive(true);
			}
			else
			{
				_timerUpdater.StopUpdater();
				_timerElement.SetActive(false);
			}
		}
	}

	private void UpdateTimerText()
	{
		// An expired offer or a negative seconds count leaves the last shown text.
		if (SpecialOffer.Expired) { return; }
		int seconds = SpecialOffer.GetSecondsLeft();
		if (seconds >= 0)
		{
			TimeSpan ts = new TimeSpan(0, 0, seconds);
			// Hours come from TotalHours, so they can go past 24: 90061 seconds is about 25.017
			// hours and shows as 25:01:01.
			var h = (int)Math.Floor(ts.TotalHours);
			_timerTextElement.text = $"{h:00}:{ts.Minutes:00}:{ts.Seconds:00}";
		}
	}

	private void UpdateRewardsElements()
	{
		if (_rewardsLayourGroup != null)
		{
			for (int i = 0; i < _layoutElements.Count; i++)
			{
				// DestroyImmediate removes the old placeholders at once, so the layout rebuild
				// below doesn't count them.
				DestroyImmediate(_layoutElements[i].gameObject);
			}
			_layoutElements.Clear();

			//no need coins in this version
			List<BaseReward> rewards = SpecialOffer.RewardsList.Rewards.Where(x => !(x is CoinsReward)).ToList();
			foreach (var reward in rewards)
			{
				// The reward's prefab name is put into the offer's template to form the asset name
				// in "uibundle"; a missing prefab is skipped, leaving no placeholder for that
				// reward.
				string templateName = string.Format(_specialOfferSO.newRewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());
				GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", templateName);
				if (prefab == null){ continue; }
				var placeholderGO = GameObject.Instantiate(prefab, _rewardsLayourGroup.transform, false);
				if (placeholderGO != null) 
				{
					var placeholder = placeholderGO.GetComponent<UISpecialOfferReward>();
					// Loads the instance's referenced assets before its text is set.
					AssetReferenceUtils.LoadAssets(placeholder.gameObject);
					placeholder.SetText(reward.GetUIText());
					_layoutElements.Add(placeholder);
				}
			}
			// Lays out the group again after all placeholders were added.
			_rewardsLayourGroup.RebuildLayout();
		}
	}
}
