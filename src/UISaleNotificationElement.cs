/*
 * Notification icon for one special offer that shows its percent text, left blank for zero or
 * less, and on click asks the special offers system to show the offer.
 */
using UnityEngine;
using TMPro;

public class UISaleNotificationElement : UIObject<SpecialOffer> 
{
	[SerializeField] private TMP_Text _percentTextElement;

	protected override void OnOriginSet()
	{
		base.OnOriginSet();
		if (_percentTextElement != null)
		{
			_percentTextElement.text = Origin.Percent <= 0 ? string.Empty : Origin.GetPercentText();
		}
	}

	public void UpdateElement()
	{
		
	}

	public void OnIconClick()
	{
		var source = new SourceParameters{ sourceTypeId = "default", sourceId = "special_offer", itemId = Origin.GetAnalyticsId() };
		var result = MonoSingleton<GameController>.Instance.SpecialOffers.ShowSpecialOffer(Origin);
		if (Origin.LocationFlags != SpecialOfferLocation.Game)
		{
            // If the offer couldn't be shown outside the game location, the bank popup opens
            // instead, with the bottom bar hidden until the popup's callback runs.
            if (!result)
            {
                var gameUi = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                gameUi.HideBottomElements();
                var bank = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                bank.OpenPopup(source, 
                       x => gameUi.ShowBottomElements());
            }
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
