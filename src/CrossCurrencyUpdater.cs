/*
 * Shows one cross-currency counter in the game UI and links it to the special event that uses the
 * same currency. InitCC hides the assigned object when the currency getter says the currency is
 * not available; otherwise it shows the object and writes the current amount. ShowEvent looks up
 * the event's CurrencyPart for this currency and opens its popup only when IsCompleted passes.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class CrossCurrencyUpdater : MonoBehaviour
{
	[SerializeField]
	public CrossCurrency Currency;

	[SerializeField]
	private TMP_Text Value;

	[SerializeField]
	public GameObject ThisObject;

	public void InitCC()
	{
		if (MonoSingleton<GameController>.Instance.CurrencyGetter.IsAvaliable(Currency))
		{
			ThisObject.SetActive(true);
			Value.text = $"{MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(Currency)}";
		}
		else
		{
			ThisObject.SetActive(false);
		}
	}

	public void ShowEvent()
	{
		IEnumerable<CurrencyPart> parts = MonoSingleton<GameController>.Instance.SpecialEvents.GetParts<CurrencyPart>();
		CurrencyPart currencyPart = parts.FirstOrDefault((CurrencyPart x) => x.currencyType == Currency);
		if ((bool)currencyPart && IsCompleted())
		{
			currencyPart.EventItem.ShowPopup();
		}
	}

	private bool IsCompleted()
	{
		IEnumerable<CurrencyPart> parts = MonoSingleton<GameController>.Instance.SpecialEvents.GetParts<CurrencyPart>();
		CurrencyPart currencyPart = parts.FirstOrDefault((CurrencyPart x) => x.currencyType == Currency);
		if ((bool)currencyPart)
		{
			// True only when a matching part exists, its event's reward part is not yet completed
			// and its event item is available.
			return !currencyPart.EventItem.GetPart<RewardPart>().IsCompleted() && currencyPart.EventItem.IsAvailable();
		}
		return false;
	}
}
