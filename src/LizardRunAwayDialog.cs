/*
 * Offers a paid way to continue a failing match-3 level. Opening fades the music, plays sounds,
 * hides the HUD and fills two lists: the level's collecting progress and the tournament points at
 * stake. It also shows the deal price. Paying that price in coins returns five lizards and closes
 * the dialog; too few coins opens the bank popup instead. Declining, by button or Escape, fails
 * the level and then offers a retry if a heart remains, or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Match3Engine;

public class LizardRunAwayDialog : BaseDialog
{
    public Transform TaskItemsContainer;
    public TMP_Text CoinsCount;
    public GameObject TaskItemTemplate;

    [SerializeField]
    public GameObject _losePointsTemplate;
    [SerializeField]
    private RectTransform _losePointsParent;

    protected override void OnOpen(params object[] param)
    {
        MonoSingleton<AudioAssistant>.Instance.FadeMusic(3.0f, 0.5f, 3.0f);
        MonoSingleton<AudioAssistant>.Instance.Shot("StepsOver");

        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideHUD();
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowAlice(false, false);

        if (MonoSingleton<AudioManager>.HasInstance)
        {
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.GirlLose);
        }
        SetData(SessionAssistant.logic.Collecting);
    }

    /// <summary>
    /// Clears task rows and resets the coin text so a reopened dialog starts empty; lose-points
    /// rows are cleared in SetData instead.
    /// </summary>
    public override void Close()
    {
        foreach (Transform child in TaskItemsContainer)
        {
            Destroy(child.gameObject);
        }

        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
        CoinsCount.text = "0";
        base.Close();
    }

    /// <summary>
    /// Escape behaves like the close button, so it also fails the level rather than only hiding the
    /// dialog.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
        ButtonCloseAction();
    }

    /// <summary>
    /// Both lists are rebuilt from scratch on each call, so repeated calls never duplicate rows.
    /// </summary>
    public void SetData(CollectLevelLogic.CollectingProgressData[] progress)
    {
        foreach (Transform child in TaskItemsContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in _losePointsParent)
        {
            Destroy(child.gameObject);
        }

        // The lose-points row appears only for users ready for tournaments, and shows the
        // session's current tournament points.
        if (GameController.Instance.IsUserReadyForTournaments())
        {
            GameObject task = Instantiate(_losePointsTemplate, _losePointsParent, false);
            task.GetComponent<UICollectTaskInfo>().SpecialText.text = SessionAssistant.logic.TournamentPoints.ToString();
        }

        foreach(var pg in progress)
        {
            // Progress entries with a negative id get no row.
            if(pg.id >= 0)
            {
                var task = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
                task.GetComponent<UICollectTaskInfo>().SetIcon(pg.id);
                task.GetComponent<UICollectTaskInfo>().SetData(pg.collected, pg.need);
            }
        }
        CoinsCount.text = ResourceManager.GetGameSettings().lostLizardDealPrice.ToString();
    }

    public void ButtonPlayAction()
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return;
        }
            
        // The deal price is read from game settings at click time, and coins are spent only if
        // enough are available.
        if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(ResourceManager.GetGameSettings().lostLizardDealPrice, false))
        {
            var logic = SessionAssistant.logic;
            // The session logic receives ReturnLizards with Count 5 before the dialog closes;
            // analytics record the paid price after closing.
            logic.ApplyGoods(new ReturnLizards()
            {
                Count = 5
            });

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);

            Close();
            SessionAssistant.logic.AnalyticsCollector.OnReturnLizard(ResourceManager.GetGameSettings().lostLizardDealPrice);
        }
        else
        {
            // Not enough coins: this dialog stays open while the bank popup opens in front with an
            // empty callback.
            UIBankPopup window = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
            window.OpenPopup(delegate (PopupCallbackParameters x)
            {
            });

            window.BringToTheForeground();
            window.SetSource(AnalyticsUtils.GetLevelSourceTypeId(), "ballons_fly_away", AnalyticsUtils.GetChallengeId());
            window.HideHUDAndShowOnClose();

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HideAlice(false);
        }
    }

    public void ButtonCloseAction()
    {
        Exit();
    }

    /// <summary>
    /// Failure steps run in order: analytics, level end, session end, level loss, then close.
    /// Afterwards, a heart count of 1 or more opens TryLevelAgainDialog, and 0 quits the level.
    /// </summary>
    protected void Exit()
    {
        SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
        LevelLoadController.Instance.OnLevelEnd(false);
        SessionAssistant.Instance.EndSession();
        GameController.Instance.CurrentMatch3Getter.LoseMatch3Level("window lizard run away");
        Close();

        if (GameController.Instance.GetHearts() >= 1)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("TryLevelAgainDialog");
        }
        else
        {
            GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();
        }
    }

    /// <summary>
    /// Runs the same failure steps as Exit but without closing or offering a retry; it always
    /// quits.
    /// </summary>
    protected void ForceExit()
    {
        SessionAssistant.logic.AnalyticsCollector.OnLevelFail();
        LevelLoadController.Instance.OnLevelEnd(false);
        SessionAssistant.Instance.EndSession();
        GameController.Instance.CurrentMatch3Getter.QuitMatch3Level();
    }
}
