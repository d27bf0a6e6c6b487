/*
 * Shows one quest group row in the journal and carries out the ways of starting its current quest.
 * SetQuestGroup caches the journal and group. UpdateCurrentQuest then picks the group's available
 * quest and refreshes the icon, prices, stages, optional title with progress, and buttons. Each
 * click handler requires the quest to be Available and tries to spend stars, coins, Frendies or
 * event currency. On success it goes through CompleteQuest and StartQuest, which close the journal
 * and start the quest. The DOTween methods block journal input for the group while the spawn and
 * removal animations run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestElement : MonoBehaviour, IPoolableObject
{
	public Image questImage;

	public TMP_Text questTitle;

	public Button ButtonStarsComplete;

	public Button ButtonMoneyComplete;

	public Button ButtonFrendiesComplete;

	public GameObject goCompleteButton;

	public GameObject CurrencyCompleteBytton;

	public TMP_Text questButtonTextElement;

	public TMP_Text questButtonMoneyTextElement;

	public TMP_Text questButtonCurrencyTextElement;

	public TMP_Text questButFriendisTextElement;

	public TMP_Text questTitleTextElement;

	public GameObject questTitleTextElementBG;

	public GameObject goFinishZeroQuest;

	public GameObject goFinishUsingCoinsButton;

	public TMP_Text finishUsingCoinsButtonTextElement;

	public GameObject goStages;

	public Slider stagesSlider;

	public TMP_Text stagesTextElement;

	public Transform checkMark;

	public Transform buttonPanel;

	public Transform checkMarkTarget;

	public Transform KeyIcon;

	public Transform FlyingKey;

	public Transform[] KeyWaypoints;

	public Transform[] CheckMarkWaypoints;

	public Image QuestBackImage;

	public Color32 backColor;

	public UIProgressBar dailyQuestProgress;

	public Transform giftLights;

	public TMP_Text questProgressText;

	public GameObject icoGift;

	public GameObject icoMail;

	[SerializeField]
	private UIQuestRewardElement _questRewardElement;

	private int _priceStars;

	private QuestGroup _questGroup;

	private Quest _quest;

	private JournalDialog _journal;

	private bool _clickCoins;

	/// <summary>
	/// Must be called before the other members, because it caches the journal used by completion,
	/// animation and progress code and binds the group that supplies the quest.
	/// </summary>
	public void SetQuestGroup(QuestGroup questGroup, bool addTitle)
	{
		_journal = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		_questGroup = questGroup;
		UpdateCurrentQuest(addTitle);
	}

	/// <summary>
	/// Fills the title row's progress bar, percentage text and icon, counting either the unlocked
	/// event pack's quests or the current day's quests.
	/// </summary>
	private void SetProgressDay()
	{
		Day currentDay = _journal.GetCurrentDay();
		int num = 0;
		float questsCountPassed = 0f;
		int num2 = 0;
		// An event group is matched to the first unlocked pack that contains its first quest. If
		// no pack matches, the total stays 0 and the percentage below shows 0%.
		if (_questGroup._quests.Count > 0 && _questGroup._quests[0].EventsQuest)
		{
			Dictionary<string, Quest> eventsPack = new Dictionary<string, Quest>();
			foreach (EventPack unlokedEventPack in MonoSingleton<QuestSystem>.Instance.GetUnlokedEventPacks())
			{
				if (unlokedEventPack.EventPackQuests.ContainsKey(_questGroup._quests[0].Id))
				{
					eventsPack = unlokedEventPack.EventPackQuests;
					break;
				}
			}
			num2 = eventsPack.Count;
			num = eventsPack.Count((KeyValuePair<string, Quest> x) => x.Value.Status == Quest.State.Complete);
		}
		else
		{
			num2 = currentDay.GetTotalQuestsCount();
			num = currentDay.GetCompletedQuestsCount();
		}
		// The bar's passed value trails completions by one, e.g. 3 completed gives current 3 and
		// passed 2; 0 completed leaves passed at 0.
		if (num > 0)
		{
			questsCountPassed = num - 1;
		}
		giftLights.gameObject.SetActive(false);
		dailyQuestProgress.SetData(num2, num, questsCountPassed, false);
		// Integer percentage rounded down: 2 of 3 gives 66%. A zero total shows 0% instead of
		// dividing by zero.
		questProgressText.text = $"{((num2 > 0) ? (num * 100 / num2) : 0)}%";
		// Exactly one of the two icons is shown, chosen by whether the current quest is an event
		// quest.
		icoGift.SetActive(!IsEventQuest());
		icoMail.SetActive(IsEventQuest());
	}

	private void SetTitle(bool includeTitle)
	{
		if (includeTitle)
		{
			questTitleTextElementBG.SetActive(true);
			// Event quests look up the evt_ key of their parent pack id, other quests the chp_ key
			// of the current chapter id, both in the Journal table.
			questTitleTextElement.text = Language.Get((!_quest.EventsQuest) ? ("chp_" + MonoSingleton<QuestSystem>.Instance.CurrentChaperId) : ("evt_" + _quest.ParentEventPack.Id), "Journal");
		}
		else
		{
			questTitleTextElementBG.SetActive(false);
		}
	}

	public QuestGroup GetQuestGroup()
	{
		return _questGroup;
	}

	public string GetQuestGroupId()
	{
		return _questGroup.GroupId;
	}

	/// <summary>
	/// Rebinds the quest only when the group's available quest changed, so the icon and prices
	/// reload just on a change. Title, progress and buttons refresh on every call.
	/// </summary>
	public void UpdateCurrentQuest(bool addTitle)
	{
		Quest avalailableQuest = _questGroup.GetAvalailableQuest();
		if (_quest != avalailableQuest)
		{
			SetQuest(avalailableQuest);
		}
		SetTitle(addTitle);
		if (addTitle)
		{
			SetProgressDay();
		}
		UpdateElement();
	}

	/// <summary>
	/// When the quest could also be passed with Frendies, a confirmation dialog appears first and
	/// only an Accepted result goes on to the star unlock. Otherwise stars are tried at once.
	/// </summary>
	public void OnButtonCompleteClick()
	{
		if (_quest.CanPassQuestByFrendies())
		{
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("ConfirmUnlockQuestByKeysDialog", delegate(PopupCallbackParameters parameters)
			{
				switch (parameters.CallbackType)
				{
				case PopupCallbackType.Accepted:
					TryUnlockQuestWithKeys();
					break;
				case PopupCallbackType.Denied:
					break;
				default:
					Debug.LogError("unexpected callback parameter");
					break;
				}
			});
		}
		else
		{
			TryUnlockQuestWithKeys();
		}
	}

	/// <summary>
	/// With enough stars the price is subtracted and the quest starts; if that subtraction fails,
	/// nothing happens. With too few stars, the journal closes and the not-enough-keys dialog
	/// opens, unless CanCompleteQuest shows the level restriction popup instead.
	/// </summary>
	private void TryUnlockQuestWithKeys()
	{
		if (_quest.Status != Quest.State.Available)
		{
			return;
		}
		int stars = MonoSingleton<GameController>.Instance.GetStars();
		if (stars >= _priceStars)
		{
			if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForKeys().TrySubstractStars(_priceStars))
			{
				CompleteQuest(skippedByMoney: false, isUnlockedByFriendies: false);
			}
		}
		else
		{
			if (!CanCompleteQuest(byStars: true))
			{
				return;
			}
			ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog").Close();
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("NotEnoughKeysDialog", null);
		}
	}

	/// <summary>
	/// With too few coins past the level limit, CanCompleteQuest opens the bank and this returns.
	/// Otherwise the spend attempt decides, and a failed spend opens the bank on its offers tab
	/// with the quest as the source.
	/// </summary>
	public void OnButtonMoneyCompleteClick()
	{
		if (_quest.Status != Quest.State.Available)
		{
			return;
		}
		int moneySkipPrice = GetMoneySkipPrice();
		if (MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins) < moneySkipPrice && !CanCompleteQuest(byStars: false))
		{
			return;
		}
		if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(moneySkipPrice, true))
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogWarningFormat("Quest complete by money (id: {0}", _quest.Id);
			}
			_clickCoins = true;
			CompleteQuest(skippedByMoney: true, isUnlockedByFriendies: false);
			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				string eventName = $"skip_quest_{_quest.Id}";
				// The spend is tracked under a per-quest event name, e.g. skip_quest_q12 for a
				// quest whose id is q12.
				MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(moneySkipPrice, eventName, "quests");
			}
		}
		else
		{
			UIBankPopup window = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
			window.OpenPopup(delegate
			{
			});
			window.OnOffersTabClick();
			window.SetSource("journal", "quest", _quest.Id);
			window.HideHUDAndShowOnClose();
		}
	}

	/// <summary>
	/// A failed Frendies spend hands over to the game window's Frendies button handler instead of
	/// opening the bank.
	/// </summary>
	public void OnButtonFrendiesCompleteClick()
	{
		if (_quest.Status != Quest.State.Available)
		{
			return;
		}
		int frendiesPrice = GetFrendiesPrice();
		if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForFriendly().TrySpendFrendies(frendiesPrice))
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogWarningFormat("Quest complete by friendies (id: {0}", _quest.Id);
			}
			CompleteQuest(skippedByMoney: false, isUnlockedByFriendies: true);
		}
		else
		{
			UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OnFrendiesButtonClick();
		}
	}

	/// <summary>
	/// Spends the quest's Currency amount. On failure it asks the counter to show its event popup,
	/// which appears only while that event still has an uncompleted reward and is available.
	/// </summary>
	public void OnButtonCurrencyCompleteClick()
	{
		if (_quest.Status != Quest.State.Available)
		{
			return;
		}
		int currencyPrice = GetCurrencyPrice();
		// Event currency is charged in whatever currency the game window's counter shows, not in
		// the quest's own currency type.
		if (MonoSingleton<GameController>.Instance.CurrencyGetter.TrySpentCurrency(UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").CCUpdater.Currency, currencyPrice))
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogWarningFormat("Quest complete by friendies (id: {0}", _quest.Id);
			}
			CompleteQuest(skippedByMoney: false, isUnlockedByFriendies: true);
		}
		else
		{
			UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").CCUpdater.ShowEvent();
		}
	}

	public void OnSpeedUpButtonClick()
	{
	}

	/// <summary>
	/// Completes the quest directly without any payment, closing the journal first.
	/// </summary>
	public void OnButtonFinishClick()
	{
		_journal.Close();
		_quest.Complete(true);
	}

	public void UpdateElement()
	{
		UpdateButtons();
		UpdateTexts();
	}

	public void UpdateTexts()
	{
		if (_quest != null)
		{
			questTitle.text = Language.Get($"{_quest.Id}.Title", "Quests");
		}
	}

	public void UpdateBackImage()
	{
		if (IsEventQuest())
		{
			QuestBackImage.color = backColor;
		}
	}

	/// <summary>
	/// Returns true while the default match-3 level is at or below the playable levels limit.
	/// Beyond the limit, a star attempt queues the level restriction info dialog and a coin attempt
	/// opens the bank; both return false.
	/// </summary>
	private bool CanCompleteQuest(bool byStars)
	{
		if (MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level() <= ResourceManager.GetGameSettings().playableLevelsLimit)
		{
			return true;
		}
		if (byStars)
		{
			ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("GameInfoDialog", null, "Levels_restriction_popup", false);
			return false;
		}
		UIBankPopup window = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
		window.OpenPopup(delegate
		{
		});
		window.OnOffersTabClick();
		window.SetSource("journal", "quest", _quest.Id);
		window.HideHUDAndShowOnClose();
		return false;
	}

	/// <summary>
	/// When this is the group's last open quest, group input is blocked before starting. StartQuest
	/// unblocks it, so block and unblock stay paired on both paths.
	/// </summary>
	private void CompleteQuest(bool skippedByMoney, bool isUnlockedByFriendies)
	{
		if (ShouldHideQuestElement())
		{
			_journal.BlockInputByQuest(_questGroup);
			StartQuest(skippedByMoney, isUnlockedByFriendies);
			_clickCoins = false;
		}
		else
		{
			StartQuest(skippedByMoney, isUnlockedByFriendies);
		}
	}

	/// <summary>
	/// Unlocks group input and closes the journal, then starts the quest with its skip and Frendies
	/// flags.
	/// </summary>
	private void StartQuest(bool skippedByMoney, bool isUnlockedByFriendies)
	{
		_journal.UnlockInputByQuest(_questGroup);
		_journal.Close();
		_quest.Start(false, true, skippedByMoney, isUnlockedByFriendies);
	}

	/// <summary>
	/// True only for quests with no total duration when at most one quest of the group remains,
	/// e.g. 4 of 5 completed gives 4 &lt; 4 as false, so it returns true.
	/// </summary>
	private bool ShouldHideQuestElement()
	{
		if (_quest.DurationTotal > 0)
		{
			return false;
		}
		int guestsCount = _questGroup.GetGuestsCount();
		int completedQuestsCount = _questGroup.GetCompletedQuestsCount();
		if (completedQuestsCount < guestsCount - 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Binds the quest and loads what depends on it: object name from the quest id, icon from
	/// UI/QuestIcons, title, star, coin, Frendies and currency prices, stage slider and the
	/// optional reward pack.
	/// </summary>
	private void SetQuest(Quest quest)
	{
		_quest = quest;
		base.gameObject.name = quest.Id;
		Sprite locationAsset = ResourceManager.GetLocationAsset<Sprite>("UI/QuestIcons", quest.GetQuestIconName(), "png");
		questImage.sprite = locationAsset;
		UpdateTexts();
		_priceStars = quest.PriceStars;
		questButtonTextElement.text = _priceStars.ToString();
		questButtonMoneyTextElement.text = GetMoneySkipPrice().ToString();
		questButFriendisTextElement.text = GetFrendiesPrice().ToString();
		questButtonCurrencyTextElement.text = GetCurrencyPrice().ToString();
		UpdateStages();
		if (_questRewardElement != null)
		{
			_questRewardElement.SetData(_quest.GetRewardPack());
		}
	}

	/// <summary>
	/// Available quests show the star button only with a star price and the currency button only
	/// with a currency price. The finish button appears only when both prices are zero. Building
	/// quests hide those and set the coin finish button from IsQuestInProgress. Other states leave
	/// the buttons unchanged.
	/// </summary>
	private void UpdateButtons()
	{
		Quest.State status = _quest.Status;
		if (status == Quest.State.Available)
		{
			goCompleteButton.SetActive(_quest.PriceStars > 0);
			CurrencyCompleteBytton.SetActive(_quest.Currency > 0);
			bool active = _quest.CanPassQuestByFrendies();
			ButtonFrendiesComplete.gameObject.SetActive(active);
			goFinishZeroQuest.SetActive(_quest.PriceStars == 0 && _quest.Currency == 0);
			goFinishUsingCoinsButton.SetActive(value: false);
		}
		else if (status == Quest.State.Building)
		{
			bool active2 = IsQuestInProgress();
			goCompleteButton.SetActive(value: false);
			CurrencyCompleteBytton.SetActive(value: false);
			goFinishZeroQuest.SetActive(value: false);
			goFinishUsingCoinsButton.SetActive(active2);
		}
	}

	/// <summary>
	/// Multi-quest groups show a slider and text such as 2 / 5 built from the completed and total
	/// counts. Single-quest groups hide the stages block.
	/// </summary>
	private void UpdateStages()
	{
		bool isActive = !_questGroup.IsSingleQuestGroup();
		goStages.SetActive(isActive);
		if (isActive)
		{
			int completedQuestsCount = _questGroup.GetCompletedQuestsCount();
			int guestsCount = _questGroup.GetGuestsCount();
			stagesSlider.maxValue = guestsCount;
			stagesSlider.value = completedQuestsCount;
			stagesTextElement.text = $"{completedQuestsCount} / {guestsCount}";
		}
	}

	private bool IsQuestWithTimer()
	{
		return _quest.Duration > 0;
	}

	private bool IsQuestInProgress()
	{
		return false;
	}

	private bool IsEventQuest()
	{
		return _quest.EventsQuest;
	}

	private int GetQuestFullTime()
	{
		return _quest.Duration;
	}

	private int GetSecondsLeft()
	{
		return _quest.GetRemainingTime();
	}

	private int GetSkipPrice()
	{
		return _quest.GetSkipPrice();
	}

	private int GetMoneySkipPrice()
	{
		return _quest.GetQuestMoneyPrice();
	}

	private int GetFrendiesPrice()
	{
		return _quest.Frendies;
	}

	private int GetCurrencyPrice()
	{
		return _quest.Currency;
	}

	public Quest GetQuest()
	{
		return _quest;
	}

	/// <summary>
	/// Sets the row to scale zero and plays its spawn tween, keeping group input blocked until the
	/// tween ends. The coin and Frendies quest tutorials are then tried. Without a spawn tween,
	/// input is unblocked at once.
	/// </summary>
	public void PlaySpawnAnimation()
	{
		_journal.BlockInputByQuest(_questGroup);
		base.transform.localScale = Vector3.zero;
		DOTweenAnimation dOTweenAnimation = GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "spawn");
		if (dOTweenAnimation != null)
		{
			dOTweenAnimation.tween.OnComplete(delegate
			{
				_journal.UnlockInputByQuest(_questGroup);
				MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_quest_by_coins");
				MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_quest_by_frendies");
			}).Play();
		}
		else
		{
			_journal.UnlockInputByQuest(_questGroup);
		}
		MonoSingleton<AudioManager>.Instance.PlayUISound("ui_task");
	}

	/// <summary>
	/// Runs in sequence the flying key's own tween, a 0.35 s Catmull-Rom flight, the button panel's
	/// select, the key icon tween and the row's select, then calls onCompleted. Each of those
	/// DOTweenAnimation components must be present.
	/// </summary>
	public void PlayStartQuestAnimation(Action onCompleted)
	{
		UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
		Vector3 position = window.StarAnimationEndPoint.position;
		FlyingKey.position = position;
		DOTweenAnimation component = FlyingKey.GetComponent<DOTweenAnimation>();
		DOTweenAnimation dOTweenAnimation = buttonPanel.GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "select");
		DOTweenAnimation component2 = KeyIcon.GetComponent<DOTweenAnimation>();
		DOTweenAnimation dOTweenAnimation2 = GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "select");
		List<Vector3> list = KeyWaypoints.Select((Transform point) => point.position).ToList();
		list.Add(KeyIcon.position);
		// The star end point goes first in the path, so the flight begins where the key was just
		// placed and ends at KeyIcon.
		list.Insert(0, position);
		Vector3[] nonAllocWayPoints = list.ToArray();
		Tweener halfCircleJumpTween = FlyingKey.DOPath(nonAllocWayPoints, 0.35f, PathType.CatmullRom, PathMode.Full3D, 10);
		halfCircleJumpTween.OnComplete(delegate
		{
			FlyingKey.gameObject.SetActive(false);
		});
		dOTweenAnimation.onComplete.AddListener(delegate
		{
			// When the panel's select tween finishes, the star price shows as spent and the key
			// icon is reparented and shrunk to zero.
			questButtonTextElement.text = "-" + _priceStars;
			KeyIcon.SetParent(buttonPanel.parent);
			KeyIcon.localScale = Vector3.zero;
		});
		DOTween.Sequence().Append(component.tween).Append(halfCircleJumpTween)
			.Append(dOTweenAnimation.tween)
			.Append(component2.tween)
			.Append(dOTweenAnimation2.tween)
			.OnComplete(delegate
			{
				onCompleted();
			})
			.Play();
		MonoSingleton<AudioManager>.Instance.PlayUISound("ui_task_get");
	}

	/// <summary>
	/// Blocks group input and plays the removal: panel close, check mark open, a 0.35 s flight,
	/// check mark close and row close. Only after that is the object destroyed and input unlocked.
	/// </summary>
	public void DestroyItem()
	{
		_journal.BlockInputByQuest(_questGroup);
		base.transform.localScale = Vector3.one;
		buttonPanel.localScale = Vector3.one;
		DOTweenAnimation dOTweenAnimation = buttonPanel.GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "close");
		DOTweenAnimation dOTweenAnimation2 = GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "close");
		DOTweenAnimation component = checkMark.GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "open");
		DOTweenAnimation component2 = checkMark.GetComponents<DOTweenAnimation>().FirstOrDefault((DOTweenAnimation o) => o.id == "close");
		List<Vector3> list = (from point in CheckMarkWaypoints
			select point.localPosition).ToList();
		Vector3 position = giftLights.position;
		// The target is placed in world space at the gift lights, then its local position becomes
		// the last path point, because DOLocalPath takes local points.
		checkMarkTarget.transform.position = position;
		Vector3 localPosition = checkMarkTarget.localPosition;
		list.Add(localPosition);
		Tweener halfCircleJumpTween = checkMark.DOLocalPath(list.ToArray(), 0.35f, PathType.CatmullRom, PathMode.Full3D, 10);
		DOTween.Sequence().Append(dOTweenAnimation.tween).Append(component.tween)
			.Append(halfCircleJumpTween)
			.Append(component2.tween)
			.Append(dOTweenAnimation2.tween)
			.OnComplete(delegate
			{
				UnityEngine.Object.Destroy(base.gameObject);
				_journal.UnlockInputByQuest(_questGroup);
			})
			.Play();
		MonoSingleton<AudioManager>.Instance.PlayUISound("ui_task");
	}

	/// <summary>
	/// Pool hooks required by IPoolableObject; neither one changes any state.
	/// </summary>
	public void Reset()
	{
	}

	public void InitPool()
	{
	}
}
