/*
 * Base popup for a special offer. It fills the title, description and price texts from the offer
 * and its SpecialOfferSO. For offers in the game location, it hides the game screen's bottom bar
 * while open, and it reports opening and closing to the special offers system. Data arrives
 * through OpenWindow(offer, so) or the one-time Init, and texts are refreshed on enable and on
 * language switch only after Init has run.
 */
using UnityEngine;
using TMPro;

public abstract class UIBaseSpecialOfferPopup : UIPopupWindow, ILocalize 
{
	[SerializeField] private TMP_Text _titleTextElement;
	[SerializeField] protected TMP_Text _descriptionTextElement;
	[SerializeField] private TMP_Text _priceTextElement;
	[System.NonSerialized] public ISpecialOffer _specialOffer;
	[System.NonSerialized] protected SpecialOfferSO _specialOfferSO;

	protected bool init;

    public override void OpenWindow() 
    {
        base.OpenWindow();
        if (_specialOffer.LocationFlags == SpecialOfferLocation.Game) 
        {
			var gameUi = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            gameUi.HideBottomElements();
			// Appended to the window's callback, so the bottom elements reappear when that
			// callback fires.
			_callback += (x) => gameUi.ShowBottomElements();
        }
        MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(true);
    }

    public override void CloseWindow()
    {
        // Without an offer nothing happens, not even the base close.
        if (_specialOffer == null){ return; }
        if (_specialOffer.LocationFlags != SpecialOfferLocation.Game)
        {
            // Outside the game location, only one-time-purchase offers actually close, and they
            // are also removed from the bank popup; other offers stay open.
            if (_specialOffer.OneTimePurchase)
            {
                base.CloseWindow();
                var bank = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                bank.RemovePack(this);
                MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(false);
            }
        }
        else
        {
            base.CloseWindow();
            MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(false);
        }
    }

    private void OnEnable() 
	{
		OnLanguageSwitch();
	}

	public void OnBuyButtonClick() 
	{
		_specialOffer.Use();
	}

	/// <summary>
	/// Assigns first, so OpenWindow reads the offer being opened.
	/// </summary>
	public virtual void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO) 
	{
		this._specialOffer = specialOffer;
		this._specialOfferSO = specialOfferSO;
		OpenWindow();
		UpdateElements();
	}

	public virtual void UpdateElements() 
	{
		if (!_specialOffer.IsAvailableOnLocation(_specialOffer.LocationFlags))
		{
			// Execution goes on after CloseWindow returns, so the texts below are still filled.
			CloseWindow();
		}

		if (_titleTextElement)
		{
			_titleTextElement.text = _specialOfferSO.GetLocalizedTitleText();
		}

		if (_descriptionTextElement)
		{
			_descriptionTextElement.text = _specialOfferSO.GetLocalizedDescriptionText();
		}

		if (_priceTextElement)
		{
			_priceTextElement.text = _specialOffer.GetLocalizedNewPriceText();
		}
	}

	public virtual void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO) 
	{
		// Later calls are ignored, so the first offer passed in stays bound.
		if (init){ return; }
		this._specialOffer = specialOffer;
		this._specialOfferSO = specialOfferSO;
		init = true;
		UpdateElements();
	}

	public int Priority { get { return this._specialOffer.Priority; } }

	public void OnLanguageSwitch() 
	{
		if (init)
		{
			UpdateElements();
		}
	}
}
