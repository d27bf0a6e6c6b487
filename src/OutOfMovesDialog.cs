/*
 * Dialog shown when a match-3 level runs out of moves. It lists unfinished objectives and offers a
 * deal of extra moves and boosters, picked by fail count, that costs coins or is free in FUE mode.
 * OnOpen hides the HUD and, depending on the parameters, fills the dialog through SetData or
 * switches FUE mode through SetFUEMode. Both of these set _actualDeal, which ButtonPlayAction then
 * reads to charge and to build an ExtraBundle for the session logic. Closing asks the first
 * task-logic handler whether to leave, and Exit records the loss and opens the retry dialog.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Match3Engine;
using static Match3Engine.CollectLevelLogic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OutOfMovesDialog : BaseDialog
{

	public Transform TaskItemsContainer;
	public Transform BoostersContainer;

	public TMP_Text CoinsCount;
	public TMP_Text MovesInBonusCount;

	public GameObject Plus;

	public GameObject TaskItemTemplate;
	public GameObject LoseTPointsItemTemplate;
	public GameObject BoosterPrefab;
	public GameObject MovesPrefab;

	public int evenItemRotation;

	//Sprites
	public Sprite BombIcon;
	public Sprite DynamiteIcon;
	public Sprite WarheadsIcon;
	public Sprite LightningIcon;
	public Sprite HammerIcon;
	public RectTransform PlayButtonTransform;

	[SerializeField]
	private RectTransform _losePointsParent;

	public string FueTextKey;
	
	/// <summary>
	/// The deal for this fail. Only SetData (when fail deals exist) and SetFUEMode assign it, and
	/// ButtonPlayAction reads its price, moves and booster counts.
	/// </summary>
	private GameSettings.DealForFail _actualDeal;
	/// <summary>
	/// Booster type to count for the current deal. It is rebuilt on each SetData call and used only
	/// to create the booster icons.
	/// </summary>
	private Dictionary<BoosterType, int> _boostersData;
	private bool _fueMode = false;
	private bool _buttonClosePressed = false;

	protected override void OnOpen(params object[] param)
	{
		AudioAssistant.Instance.FadeMusic(3f,0.5f,3f);
		AudioAssistant.Instance.Shot("StepsOver");
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
		ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false,false);

		// Two parameters carry the objective progress array and the fail number; a single bool
		// parameter turns on FUE mode. Any other shape leaves the dialog unfilled.
		if (param.Length == 2 && param[0] != null && param[1] != null && param.Length > 0)
		{
			SetData((CollectingProgressData[])param[0], (int)param[1]);
		}
		if (param.Length == 1 && param[0] != null && param[0] is bool)
		{
			SetFUEMode((bool)param[0]);
		}
		
		if (MonoSingleton<AudioManager>.HasInstance)
		{
			MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.GirlLose);
		}

		MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_out_of_moves");
	}

	/// <summary>
	/// Escape takes the same path as the close button, so it is also ignored in FUE mode.
	/// </summary>
	public override void TryCloseWindowByEscapeButton()
	{
		ButtonCloseAction();
	}

	public void SetData(CollectingProgressData[] progress, int failNumber)
	{
		// Earlier objective and tournament-point rows are removed so that reopening the dialog
		// does not show them again.
		foreach (Transform child in TaskItemsContainer)
		{
			Destroy(child.gameObject);
		}

		foreach (Transform child in _losePointsParent)
		{
			Destroy(child.gameObject);
		}

		// The price label stays empty when there are no fail deals or when the deal's price is
		// zero.
		CoinsCount.text = string.Empty;

		// add TP lose objective
		if (MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
		{
			GameObject newTPObjective = Instantiate(LoseTPointsItemTemplate, _losePointsParent, false);
			newTPObjective.GetComponent<UICollectTaskInfo>().SpecialText.text =
				SessionAssistant.logic.TournamentPoints.ToString();
		}

		foreach (var objective in progress)
		{

			// Objectives with a negative id are skipped and get no row.
			if (objective.id >= 0)
			{
				var newObj = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
				newObj.GetComponent<UICollectTaskInfo>().SetIcon(objective.id);
				newObj.GetComponent<UICollectTaskInfo>().SetData(objective.collected, objective.need);
			}
		}

		var gameSettings = ResourceManager.GetGameSettings();
		if (gameSettings.failDeals != null)
		{
			// Fail numbers past the end of the table reuse the last deal. For example, with 5
			// deals a failNumber of 7 becomes index 4, and -1 becomes 0.
			failNumber = Mathf.Clamp(failNumber, 0, gameSettings.failDeals.Length - 1);

			_actualDeal = gameSettings.failDeals[failNumber];

			_boostersData = new Dictionary<BoosterType, int>();
			_boostersData.Add(BoosterType.Bomb, _actualDeal.BombsCount);
			_boostersData.Add(BoosterType.Dynamite, _actualDeal.DynamiteCount);
			// HammerCount fills the Broom slot and LightningCount fills MixAndDouble; the icon
			// switch below follows the same pairing.
			_boostersData.Add(BoosterType.Broom, _actualDeal.HammerCount);
			_boostersData.Add(BoosterType.Warhead, _actualDeal.WarheadsCount);
			_boostersData.Add(BoosterType.MixAndDouble, _actualDeal.LightningCount);

			foreach (Transform child in BoostersContainer)
			{
				Destroy(child.gameObject);
			}
			
			
			// The plus sign starts hidden and is turned on by the first booster with a positive
			// count, so a deal with moves only shows no plus.
			Plus.SetActive(false);


			// The moves label is written only for a positive move count; otherwise it keeps
			// whatever text it had.
			if (_actualDeal.moves > 0)
			{
				MovesInBonusCount.text = "+" + _actualDeal.moves;
			}
			
			foreach (var booster in _boostersData.Where((KeyValuePair<BoosterType, int> b) => b.Value > 0))
			{
				GameObject newObj = Instantiate(BoosterPrefab, BoostersContainer, false);
				var win = newObj.GetComponent<UIBoosterInFail>();
				// A count of 1 shows the icon alone; a count of 2 shows "2".
				win.Label.text = booster.Value > 1 ? booster.Value.ToString() : string.Empty;

				if(!Plus.activeSelf)
				    Plus.SetActive(true);
				switch (booster.Key)
				{
					case BoosterType.Bomb:
						win.Image.sprite = BombIcon;
						break;
					case BoosterType.MixAndDouble:
						win.Image.sprite = LightningIcon;
						break;
					case BoosterType.Warhead:
						win.Image.sprite = WarheadsIcon;
						break;
					case BoosterType.Dynamite:
						win.Image.sprite = DynamiteIcon;
						break;
					case BoosterType.Broom:
						win.Image.sprite = HammerIcon;
						break;
				}
			}

			if (_actualDeal.price > 0)
			{
				CoinsCount.text = _actualDeal.price.ToString();
			}
		}

	}

	public void SetFUEMode(bool value)
	{
		_fueMode = value;
		if (_fueMode)
		{
			// In FUE mode the price label shows localized text instead, and a dialog opened with
			// no fail data gives the first fail's deal.
			CoinsCount.text = Language.Get(FueTextKey);
			if (_actualDeal == null)
				_actualDeal = ResourceManager.GetGameSettings().failDeals[0];
		}
	}


	public void ButtonPlayAction()
	{
		if(!IsOpened)
			return;
		
		if (MonoSingleton<GameController>.HasInstance)
		{
			// In FUE mode the || short-circuits, so TrySpendCoins is never called and the deal is
			// free.
			if (_fueMode || MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(_actualDeal.price, false))
			{
				// The bundle gets the deal's moves and five booster counts; its time, mega bomb,
				// depth bomb and swap fields stay 0.
				var gw = new ExtraBundle();
				gw.MovesCount += _actualDeal.moves;
				gw.BombsCount += _actualDeal.BombsCount;
				gw.LightningCount += _actualDeal.LightningCount;
				gw.DynamiteCount += _actualDeal.DynamiteCount;
				gw.WarheadsCount += _actualDeal.WarheadsCount;
				gw.HammerCount += _actualDeal.HammerCount;
                
				SessionAssistant.logic.ApplyGoods(gw);

				ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
				_buttonClosePressed = false;
				Close();
                        
				// Logged after closing, with the deal and whether it was given free.
				SessionAssistant.logic.AnalyticsCollector.OnTurnsRefill(_actualDeal,_fueMode);
			}
			else
			{
				// Not enough coins: this dialog stays open and the bank opens over it, and the
				// bank's close callback restores the HUD character hidden below.
				var bankPanel = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
				bankPanel.OpenPopup(x =>
				{
					ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false,false);
				});
				bankPanel.BringToTheForeground();
				bankPanel.SetSource(AnalyticsUtils.GetLevelSourceTypeId(), "out_of_moves",
					AnalyticsUtils.GetChallengeId());
				bankPanel.HideHUDAndShowOnClose();
				ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
			}
		}
	}

	public void ButtonCloseAction()
	{
		if(!IsOpened)
			return;
		
		// In FUE mode closing does nothing, so the player can only take the free deal.
		if (_fueMode)
		{
			return;
		}
		if (IsOpened)
		{
			// Exit is passed as both callbacks, so whichever one the handler invokes, the level
			// ends through Exit.
			EventManager.Instance.CallFirst<IMatch3TaskLogicHandler>((x => { x.TryExitFromLevel(Exit,Exit);}));
		}
	}

	/// <summary>
	/// Records the failed level in analytics and the level loader, ends the session and marks the
	/// match-3 level as lost. Only after that does it close and open the try-again dialog.
	/// </summary>
	protected void Exit()
	{
		SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
		LevelLoadController.Instance.OnLevelEnd(false);
		SessionAssistant.Instance.EndSession();
		
		MonoSingleton<GameController>.Instance.CurrentMatch3Getter.LoseMatch3Level("window out of moves");
		
		_buttonClosePressed = true;
		Close();
		ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("TryLevelAgainDialog");
	}

	/// <summary>
	/// Records the loss the same way as Exit, but quits the match-3 level instead of ending the
	/// session and opening the retry dialog.
	/// </summary>
	protected void ForceExit()
	{
		SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
		LevelLoadController.Instance.OnLevelEnd(false);
		
		MonoSingleton<GameController>.Instance.CurrentMatch3Getter.LoseMatch3Level("window out of moves");

		MonoSingleton<GameController>.Instance.CurrentMatch3Getter.QuitMatch3Level();
	}
}
