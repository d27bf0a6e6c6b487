/*
 * Out-of-moves window for a level: SetData lists the level's collect goals and, when the user
 * qualifies, a tournament points item, then picks a fail deal from game settings by fail count and
 * shows its extra moves, boosters and coin price. The play button spends that price and applies
 * the deal as an ExtraBundle, or opens the bank popup when coins fall short; the close button ends
 * the level as lost. SetData must run before the play button is used, since the deal it stores is
 * what gets charged and granted.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UISeqLevelOutOfMovesWindow : UIBaseWindow
{
    #region Inspector

    public Transform TaskItemsContainer;
    public Transform BoostersContainer;
    public TMP_Text CoinsCount;
    public TMP_Text MovesInBonusCount;
    public GameObject Plus;
    public Button PlayButton;
    public GameObject TaskItemTemplate;
    public GameObject LoseTPointsTemplate;
    public GameObject BoosterPrefab;
    public GameObject MovesPrefab;
    public int evenItemRotation;

    public Sprite BombIcon;
    public Sprite DynamiteIcon;
    public Sprite WarheadsIcon;
    public Sprite LightningIcon;
    public Sprite HammerIcon;
    #endregion

    #region private var

    /// <summary>
    /// Chosen in SetData; ButtonPlayAction charges its price and grants its moves and boosters.
    /// </summary>
    private GameSettings.DealForFail _actualDeal;
    /// <summary>
    /// Count per booster type for the current deal, used only to render the booster icons.
    /// </summary>
    Dictionary<BoosterType, int> _boostersData;
    #endregion
    #region open close

    public override void OpenWindow()
    {
        base.OpenWindow();
        MonoSingleton<AudioAssistant>.Instance.FadeMusic (3f, 0.5f, 3f);
        MonoSingleton<AudioAssistant>.Instance.Shot("StepsOver");
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false, false);

    }

    public override void CloseWindow()
    {
        // Destroy is deferred to the end of the frame, so removing children while looping over the
        // transform does not disturb the loop.
        foreach (Transform child in TaskItemsContainer)
        {
            Destroy(child.gameObject);
        }

        // Resets the price text, which SetData only overwrites when the deal costs more than zero.
        CoinsCount.text = "0";
        base.CloseWindow();
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();
        if (CurrentState == WindowState.Opened)
        {
            // The lose sound plays only when the state becomes Opened, and is skipped when no
            // AudioManager instance exists.
            if (MonoSingleton<AudioManager>.HasInstance)
                MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.GirlLose);
        }
    }
    #endregion

    #region data
    public void SetData(int levelNum, CollectLevelLogic.CollectingProgressData[] progress, int failNumber)
    {
        // clear previous items
        foreach (Transform child in TaskItemsContainer)
        {
            // Old items stay until frame end, so for one frame they sit next to the new ones.
            Destroy(child.gameObject);
        }

        if (MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
        {
            // Instantiated before the task items, so it becomes the first new child of the
            // container.
            GameObject tPointItem = Instantiate(LoseTPointsTemplate, TaskItemsContainer, false);
            tPointItem.GetComponent<UICollectTaskInfo>().SpecialText.text = SessionAssistant.logic.TournamentPoints.ToString();
        }
        
        // visualize
        foreach (CollectLevelLogic.CollectingProgressData pr in progress)
        {
            if (pr.id >= 0)
            {
                GameObject taskItem = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
                taskItem.GetComponent<UICollectTaskInfo>().SetIcon(pr.id);
                taskItem.GetComponent<UICollectTaskInfo>().SetData(pr.collected, pr.need);
            }
        }

        var gameSettings = ResourceManager.GetGameSettings();

        // With no deals configured the method returns here, leaving the booster area, moves text
        // and price text as they were.
        if (gameSettings.failDeals == null) return;

        // Fail counts past the end reuse the last deal: with three deals, failNumber 5 picks index
        // 2 and -1 picks index 0.
        failNumber = Mathf.Clamp(failNumber, 0, gameSettings.failDeals.Length - 1);
        _actualDeal = gameSettings.failDeals[failNumber];

        _boostersData = new Dictionary<BoosterType, int>();

        _boostersData.Add(BoosterType.Bomb, _actualDeal.BombsCount);
        _boostersData.Add(BoosterType.Dynamite, _actualDeal.DynamiteCount);
        // Broom is paired with the hammer count and HammerIcon, and MixAndDouble with the
        // lightning count and LightningIcon.
        _boostersData.Add(BoosterType.Broom, _actualDeal.HammerCount);
        _boostersData.Add(BoosterType.Warhead, _actualDeal.WarheadsCount);
        _boostersData.Add(BoosterType.MixAndDouble, _actualDeal.LightningCount);

        foreach (Transform child in BoostersContainer)
        {
            Destroy(child.gameObject);
        }

        // Hidden until at least one booster is rendered below.
        Plus.SetActive(false);

        if (_actualDeal.moves > 0)
        {
            // With zero moves the text is left unchanged from earlier calls.
            MovesInBonusCount.text = "+" + _actualDeal.moves;
        }

        // Only boosters with a positive count get an item.
        foreach (var booster in _boostersData.Where(b => b.Value > 0))
        {
            var boosterItem = Instantiate(BoosterPrefab, BoostersContainer, false);
            var boostInFail = boosterItem.GetComponent<UIBoosterInFail>();

            // A count of 1 shows just the icon; a count of 3 shows "3".
            boostInFail.Label.text = booster.Value <= 1 ? string.Empty : booster.Value.ToString();

            if (!Plus.activeSelf)
            {
                Plus.SetActive(true);
            }

            switch (booster.Key)
            {
                case BoosterType.Bomb:
                    boostInFail.Image.sprite = BombIcon;
                    break;
                case BoosterType.MixAndDouble:
                    boostInFail.Image.sprite = LightningIcon;
                    break;
                case BoosterType.Warhead:
                    boostInFail.Image.sprite = WarheadsIcon;
                    break;
                case BoosterType.Dynamite:
                    boostInFail.Image.sprite = DynamiteIcon;
                    break;
                case BoosterType.Broom:
                    boostInFail.Image.sprite = HammerIcon;
                    break;
            }
        }

        if (_actualDeal.price > 0)
        {
            // Free deals leave the text as it was, which CloseWindow resets to "0".
            CoinsCount.text = _actualDeal.price.ToString();
        }
    }


    #endregion

    #region buttons

    public void ButtonPlayAction()
    {
        // Acts with at least one heart, or in Infinity mode. Otherwise the button does nothing.
        if (MonoSingleton<GameController>.Instance.GetHearts() >= 1 || LevelLoadController.Match3Type == Match3Type.Infinity)
        {
            // On success the deal's moves and boosters are granted and the window closes; on
            // failure this window stays open under the bank popup and the play button can be
            // pressed again.
            if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(_actualDeal.price, false))
            {

                ExtraBundle extraBundle = new ExtraBundle
                {
                    MovesCount = _actualDeal.moves,
                    BombsCount = _actualDeal.BombsCount,
                    LightningCount = _actualDeal.LightningCount,
                    DynamiteCount = _actualDeal.DynamiteCount,
                    WarheadsCount = _actualDeal.WarheadsCount,
                    HammerCount = _actualDeal.HammerCount
                };
                SessionAssistant.logic.ApplyGoods(extraBundle);
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
                CloseWindow();
                SessionAssistant.logic.AnalyticsCollector.OnTurnsRefill(_actualDeal, false);
            }
            else
            {
                UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                // Alice is hidden below and shown again by this callback.
                bankPopup.OpenPopup(x =>
                {
                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false, false);
                });
                
                bankPopup.BringToTheForeground();
                bankPopup.SetSource(AnalyticsUtils.GetLevelSourceTypeId(), "seq_out_of_moves", AnalyticsUtils.GetChallengeId());

                bankPopup.HideHUDAndShowOnClose();
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
            }
        }
    }

    public void ButtonCloseAction()
    {
        // Both branches log the failure, end and lose the level and clear selected boosters;
        // outside Infinity the field is hidden and the level quit, while Infinity moves straight
        // to the next level of the sequence.
        if(LevelLoadController.Match3Type != Match3Type.Infinity)
        {
            SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
            MonoSingleton<LevelLoadController>.Instance.OnLevelEnd(false);
            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.LoseMatch3Level("window seq lizard run away");
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
            MonoSingleton<FieldCamera>.Instance.HideField(null);
            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.QuitMatch3Level();
        }
        else
        {
            SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
            MonoSingleton<LevelLoadController>.Instance.OnLevelEnd(false);
            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.LoseMatch3Level("window seq tournament lizard run away");
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
            MonoSingleton<LevelLoadController>.Instance.LoadNextLevelFromSequence();
        }

        CloseWindow();
    }
    #endregion
}
