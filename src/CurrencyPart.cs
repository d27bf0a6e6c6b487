/*
 * Ties a currency to a special event. On each game event it reads this event's saved part flags.
 * If saveKey is set and the currency is not yet available, it turns the currency on and refreshes
 * open windows. When the event ends, it turns the currency off again.
 */
using System;
using UnityEngine;

[Serializable]
public class CurrencyPart : EventPart
{ 
	public CrossCurrency currencyType;
	/// <summary>
	/// Flag checked in this event's save record (fetched or created by event id); OnGameEvent
	/// activates the currency only while the flag is set.
	/// </summary>
	[SerializeField] private PartsFlags saveKey;

	public override void OnInit()
	{
		if (EventItem.IsEventEnd())
		{
			return;
		}
	}

	public override void OnGameEvent(GameEventArgs args)
	{
		base.OnGameEvent(args);

		if (Assets.Scripts.Core.StorageController.Instance.SavesData.SpecialEvents.GetOrCreateById(EventItem.id)
			.CheckPartFlags(saveKey))
		{
			// Returning here means windows get a Currency notification only when availability
			// actually changes, not on every game event.
			if(GameController.Instance.CurrencyGetter.IsAvaliable(currencyType))
			{
				return;
			}

			GameController.Instance.CurrencyGetter.SetActiveCurrency(currencyType, true);
			UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs {eventType = UIEventType.Currency});
		}
	}

	public override void EndEvent()
	{
		base.EndEvent();

		GameController.Instance.CurrencyGetter.SetActiveCurrency(currencyType, false);
		UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
		{
			eventType = UIEventType.Currency
		});
	}
}
