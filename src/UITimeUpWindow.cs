/*
 * Out-of-time window for a match-3 level. SetData lists each task's collected and needed counts,
 * picks a fail deal from the game settings by fail count, and shows the deal's extra time, booster
 * icons and coin price. Play spends the price and applies the deal's time and boosters to the
 * running level, or opens the bank popup when coins run short. Close and Escape record the
 * failure, end the session and queue the try-again dialog. Play reads the deal stored by SetData,
 * so SetData has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITimeUpWindow : UIBaseWindow
{
	// UI
	public Transform TaskItemsContainer;
	public Transform BoostersContainer;
	public TMPro.TMP_Text CoinsCount;
	public TMPro.TMP_Text MovesInBonusCount;
	public GameObject Plus;
	public GameObject TaskItemTemplate;
	public GameObject BoosterPrefab;
	public GameObject TimeupPrefab;
	public int evenItemRotation;
	// Sprites
	public Sprite BombIcon;
	public Sprite DynamiteIcon;
	public Sprite WarheadsIcon;
	public Sprite LightningIcon;
	public Sprite HammerIcon;
	/// <summary>
	/// Stored by SetData and read again by ButtonPlayAction for the price and the goods to grant.
	/// </summary>
	private GameSettings.DealForFail _actualDeal;
	private Dictionary<BoosterType, int> _boostersData;

	public override void OpenWindow()
	{
		base.OpenWindow();

		
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false);

		if (AudioManager.HasInstance)
			AudioManager.Instance.PlayDefaultUISound(AudioClipType.GirlLose);
	}

	public override void CloseWindow()
	{
		// The task rows and the price text are reset on close, while the booster icons are cleared
		// at the next SetData.
		foreach (Transform item in TaskItemsContainer)
			UnityEngine.Object.Destroy(item.gameObject);

		CoinsCount.text = "0";

		base.CloseWindow();
	}

	public override void TryCloseWindowByEscapeButton()
    {
		ButtonCloseAction();
    }


	public UITimeUpWindow SetData(Match3Engine.CollectLevelLogic.CollectingProgressData[] progress, int failNumber)
	{
		foreach (Transform childTransform in TaskItemsContainer)
		{
			Destroy(childTransform.gameObject);
		}

		foreach (var progressTask in progress)
		{

			// Tasks with a negative id get no row.
			if (progressTask.id >= 0)
			{
				var item = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
				item.GetComponent<UICollectTaskInfo>().SetIcon(progressTask.id);
				item.GetComponent<UICollectTaskInfo>().SetData(progressTask.collected, progressTask.need);
			}
		}

		GameSettings settings = ResourceManager.GetGameSettings();
		if (settings.failDeals != null)
		{
			// Example: with 3 deals, a failNumber of 5 clamps to 2 (the last deal) and -1 clamps
			// to 0.
			failNumber = Mathf.Clamp(failNumber, 0, settings.failDeals.Length - 1);

			_actualDeal = settings.failDeals[failNumber];
			_boostersData = new Dictionary<BoosterType, int>();
			_boostersData.Add(BoosterType.Bomb, _actualDeal.BombsCount);
			_boostersData.Add(BoosterType.Dynamite, _actualDeal.DynamiteCount);
			// The Broom entry takes its count from HammerCount and is drawn with HammerIcon
			// further down.
			_boostersData.Add(BoosterType.Broom, _actualDeal.HammerCount);
			_boostersData.Add(BoosterType.Warhead, _actualDeal.WarheadsCount);
			_boostersData.Add(BoosterType.MixAndDouble, _actualDeal.LightningCount);

			// clear before set
			foreach (Transform childTransform in BoostersContainer)
			{
				Destroy(childTransform.gameObject);
			}

			// plus sign before first booster, don't show if boosters config is empty
			Plus.SetActive(false);

			// The time text is written only when time is positive. Otherwise it keeps its previous
			// text.
			if (_actualDeal.time > 0)
            {
				MovesInBonusCount.text = "+" + string.Format(Language.Get("TimeUpWindow.Time", "Match3"), _actualDeal.time);
            }

			// Boosters with a zero count get no icon.
			foreach (var booster in _boostersData.Where(b => b.Value > 0))
			{
				var newBooster = Instantiate(BoosterPrefab, BoostersContainer, false);
				var uiBooster = newBooster.GetComponent<UIBoosterInFail>();

				// A count of 1 shows the icon alone, and a count of 3 shows "3".
				uiBooster.Label.text = booster.Value <= 1 ? string.Empty : booster.Value.ToString();

				if (!Plus.activeSelf) Plus.SetActive(true);

				switch (booster.Key)
				{
					case BoosterType.Bomb:
						uiBooster.Image.sprite = BombIcon;
						break;
					case BoosterType.MixAndDouble:
						uiBooster.Image.sprite = LightningIcon;
						break;
					case BoosterType.Warhead:
						uiBooster.Image.sprite = WarheadsIcon;
						break;
					case BoosterType.Dynamite:
						uiBooster.Image.sprite = DynamiteIcon;
						break;
					case BoosterType.Broom:
						uiBooster.Image.sprite = HammerIcon;
						break;



				}
			}

			// The price is written only when positive. CloseWindow resets the text to "0", so a
			// free deal shows "0".
			if (_actualDeal.price > 0)
			{

				CoinsCount.text = _actualDeal.price.ToString();
			}

		}

		return this;
	}

	public void ButtonPlayAction()
	{
		if (GameController.HasInstance)
        {
			// The goods and the analytics event happen only when the deal's price was spent
			// successfully.
			if (GameController.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(_actualDeal.price, false))
			{ // enough coins
				Match3Engine.SessionAssistant.logic.ApplyGoods(new Match3Engine.ExtraBundle()
				{
					TimeAdd = _actualDeal.time,
					BombsCount = _actualDeal.BombsCount,
					LightningCount = _actualDeal.LightningCount,
					DynamiteCount = _actualDeal.DynamiteCount,
					WarheadsCount = _actualDeal.WarheadsCount,
					HammerCount = _actualDeal.HammerCount
				});

				ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
				CloseWindow();

				Match3Engine.SessionAssistant.logic.AnalyticsCollector.OnTurnsRefill(_actualDeal, false);
			}
			else
			{ // not enough coins
				UIBankPopup popup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
				// The bank popup's callback shows Alice again when the popup closes, and Alice
				// stays hidden in the meantime.
				popup.OpenPopup(x => ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false));

				popup.BringToTheForeground();
				popup.HideHUDAndShowOnClose();
				
				ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
					
			}
		}
	}

	public void ButtonCloseAction()
	{
		// The failure is recorded and the session ended before the window closes, and the
		// try-again dialog is queued last.
		Match3Engine.SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
		Match3Engine.LevelLoadController.Instance.OnLevelEnd(false);
		Match3Engine.SessionAssistant.Instance.EndSession();
		GameController.Instance.CurrentMatch3Getter.LoseMatch3Level("window time up");
		CloseWindow();

		ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("TryLevelAgainDialog");
	}

}
