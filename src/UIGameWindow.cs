/*
 * Drives the main-scene HUD: the hearts, coins, stars, frendies and Match-3 level counters, plus
 * the tournament, secret bank and reward buttons, and it routes HUD taps to dialogs.
 * ReceiveUIEvents maps each UI event type to a narrow Update method and then fires OnFinishInit.
 * UpdateElements refreshes everything at once, both on creation when storage is ready and on
 * ProgressLoaded. The top and bottom HUD groups are hidden and shown in pairs, by child popups,
 * cutscenes and the journal. ActionManager.IsCutSceneOpen, set by OpenCutScene, keeps a closing
 * popup from bringing the HUD back over a cutscene.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using ActionManager = Assets.Scripts.Cutscene.ActionManager;

public class UIGameWindow : UIBaseWindow, ILocalize
{
    public static int LastMoneyChange;
    public static int LastKeysChange;
    public delegate void ProgressAnimationsCallBack();
    /// <summary>
    /// Static, so it is shared by every instance. AnimationsCompleted raises it once and then drops
    /// all subscribers, so a handler must subscribe again for each run.
    /// </summary>
    static public event ProgressAnimationsCallBack OnAnimationsCompleted;
    
    public TMP_Text heartsCountTextElement;
    public TMP_Text heartsTimerTextElement;
    public TextMeshProUGUI coinsCountTextElement;
    public TextMeshProUGUI starsCounterTextElement;
    public TextMeshProUGUI frendiesCounterTextElement;
    public GameObject friendiesIconGO;
    public TMP_Text levelMatch3TextElement;
    public GameObject m3InfinityIcon;
    /// <summary>
    /// Shared by both heart modes. UpdateHeartsCount starts it with a one-second tick and a
    /// callback that suits the current mode, and stops it once hearts are full.
    /// </summary>
    public UIUpdater timerUpdater;
    public UIDialogueBubble dialogueBubble;
    public UIElementBaseAnimation iconsAnimation;
    public UIElementBaseAnimation journalButtonAnimation;
    public UIElementBaseAnimation match3LevelButtonAnimation;
    public UIElementBaseAnimation topElementsAnimation;
    public UIBlackoutScreen blackoutScreen;
    public UINotificationsPanel notificationsPanel;
    public UIBuildingIconsContainer iconsContainer;
    public UICharacterIconsContainer characterIconsContainer;
    public UIPlantationIconsContainer plantationIconsContainer;

    /// <summary>
    /// Parent for SavesResolverDialog only. When this is left unassigned, GetContainerForWindow
    /// falls back to the base container.
    /// </summary>
    [SerializeField] private RectTransform _savesResolverRoot;
    public UIQuestNotification questNotification;

    public RewardAnimController RewardAnimation;

    [SerializeField]
    public CrossCurrencyUpdater CCUpdater;
    [SerializeField]
    private GooglePlayButton _googlePlayButton;
    [SerializeField]
    private GameObject _fueJournalButton;
    [SerializeField]
    private GameObject _fueMatch3Button;
    [SerializeField]
    private GameObject _magicBoxButton;
    [SerializeField]
    private GameObject _watchAdElement;
    [SerializeField]
    private UIAdsElement _watchAdElementWithTimer;
    [SerializeField]
    private GameObject _timerImg;
    [SerializeField]
    private GameObject _heartPlusImg;
    /// <summary>
    /// Each entry is refreshed by UpdateUINotifications, both on UINotificationsUpdated and on
    /// every full refresh.
    /// </summary>
    [SerializeField]
    private UINotification[] _uiNotificationElements;
    
    [SerializeField] private GameObject _goSecretBank;
    [SerializeField] private GameObject _goPNReward;
    [SerializeField] private TextMeshProUGUI _secretBankCountT;
    [SerializeField] private GameObject _goSecretBankBG;

    [Header("M3Tournaments")]
    [SerializeField] private GameObject _tournamentB;
    [SerializeField] private GameObject _tournamentAll;
    [SerializeField] private GameObject _tournamentSpecial;
    /// <summary>
    /// Indexed by the numeric value of the tournament type. Only the entry whose index equals that
    /// value is switched on, so a type past the array's end leaves every entry off.
    /// </summary>
    [SerializeField] private GameObject[] _tournamentSpecialSet;
    [SerializeField] private UIUpdater _tournamentTimer;
    [SerializeField] private GameObject _tournamentNoConnection;
    /// <summary>
    /// Used as the template for the points fly-out. PlayTPointsAnim overwrites its text with "+N"
    /// before each animation.
    /// </summary>
    [SerializeField] private GameObject _flyTextPrefab;

    [SerializeField]
    public UISpecialEventIconPlacements specialEventPlacements;

    public Transform StarAnimationEndPoint;

    public GameObject MagicBoxButton
    {
        get { return _magicBoxButton; }
    }

    public GameObject GoSecretBank
    {
        get { return _goSecretBank; }
    }

    /// <summary>
    /// When storage is missing or not ready, the counters keep their current values until a
    /// ProgressLoaded event runs the full refresh.
    /// </summary>
    protected override void CreateWindow()
    {
        base.CreateWindow();

        if (StorageController.HasInstance && StorageController.Instance.isReady)
        {
            UpdateElements();
        }
    }

    /// <summary>
    /// Holds pending tournament points. SetAddedTPointsCount stores the value, and PlayTPointsAnim
    /// consumes it and resets it to 0.
    /// </summary>
    private int _tPointsAddScore;

    /// <summary>
    /// Escape is ignored while this window is the target, because the override has an empty body.
    /// </summary>
    public override void TryCloseWindowByEscapeButton()
    {
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        switch (args.eventType)
        {
            case UIEventType.AdsUpdated:
                UpdateAdElements();
                break;
            case UIEventType.ChallengeUpdated:
                GameController.Instance.DailyChallenges.UpdateChallangesInfo();
                break;
            case UIEventType.MessagesCounterUpdated:
                notificationsPanel.UpdateHeartsNotifications();
                break;
            case UIEventType.GameEventStarted:
            case UIEventType.GameEventCompleted:
                UpdateFUEElements();
                break;
            case UIEventType.MailAdded:
                notificationsPanel.OnMailAdded();
                break;
            case UIEventType.MailRemoved:
                notificationsPanel.OnMailRemoved(args as UIEventsMailsArgs);
                break;
            case UIEventType.MagicBoxUpdated:
                UpdateMagicBoxButtonState();
                break;
            case UIEventType.UINotificationsUpdated:
                UpdateUINotifications();
                break;
            case UIEventType.FrendiesUpdated:
                // FrendiesUpdated, CoinsUpdated and AvailableRoulettesUpdated need args to be a
                // UIEventsValueChangedArgs. With any other type the as-cast yields null, and
                // reading NewValue throws.
                UpdateFrendiesCount((args as UIEventsValueChangedArgs).NewValue);
                break;
            case UIEventType.Currency:
                UpdateCurrencyCount();
                break;
            case UIEventType.CoinsUpdated:
                UpdateCoinsCount((args as UIEventsValueChangedArgs).NewValue);
                break;
            case UIEventType.HeartsUpdated:
                UpdateHeartsCount();
                break;
            case UIEventType.StarsUpdated:
                UpdateStarsCount();
                break;
            case UIEventType.ProgressLoaded:
                // A loaded save gets the full refresh path: the HUD is shown, the icons are
                // restored and every counter is recomputed, and then both notification badges are
                // updated.
                OnProgressLoaded(new GameEventArgs());
                notificationsPanel.UpdateHeartsNotifications();
                notificationsPanel.OnMailAdded();
                break;
            case UIEventType.RouletteUpdated:
                UpdateSecretBank();
                notificationsPanel.UpdateHeartsNotifications();
                break;
            case UIEventType.PNRewardUpdated:
                UpdatePNRewardButton();
                break;
            case UIEventType.Match3LevelUpdated:
                UpdateLevelMatch3();
                break;
            case UIEventType.TournamentUpdated:
                // Button visibility is settled first, then the icon inside it is picked, along
                // with its countdown.
                UpdateTournamentState();
                RefreshTournamentIcon();
                break;
            case UIEventType.ConnectionStatusChanged:
                RefreshTournamentIcon();
                break;
            case UIEventType.UpdateFrendiesIcon:
                UpdateFrendiesItemUI();
                break;
            case UIEventType.AvailableRoulettesUpdated:
                OnSecretChestUpdateCount((args as UIEventsValueChangedArgs).NewValue);
                notificationsPanel.UpdateHeartsNotifications();
                break;
            case UIEventType.ProductPurchased:
                UpdateCoinsCount();
                break;
            case UIEventType.SpecialEventsUpdated:
            case UIEventType.QuestCompleted:
                UpdatePlacements();
                break;
            case UIEventType.SocialServicesUpdated:
                _googlePlayButton.UpdateIcons();
                break;
        }

        // Runs after every event, including types that no case handles.
        OnFinishInit.Invoke();
    }
    
    private void UpdateCurrencyCount()
    {
        CCUpdater.InitCC();
    }

    /// <summary>
    /// Every child change re-evaluates the tutorial arrows. BankPopup is matched by its Unity
    /// object name, while the other two windows are matched by nameId. When one of them closes, the
    /// HUD returns only if ActionManager exists and no cutscene is open. Otherwise it stays hidden.
    /// </summary>
    public override void OnChildWindowStateChanged(UIBaseWindow w)
    {
        UpdateFUEElements();

        if ("BankPopup".Equals((w as UnityEngine.Object).name)
            || "MagicBox".Equals(w.nameId)
            || "TournamentRatingDialog".Equals(w.nameId))
        {
            if (w.IsWindowVisible())
            {
                HideBottomElements();
                HideTopElements();
            }
            else if (ActionManager.HasInstance && !ActionManager.Instance.IsCutSceneOpen)
            {
                ShowBottomElements();
                ShowTopElements();
            }
        }
    }

    public override RectTransform GetContainerForWindow(UIBaseWindow w)
    {
        if (_savesResolverRoot != null && "SavesResolverDialog".Equals(w.nameId))
        {
            return _savesResolverRoot;
        }

        return base.GetContainerForWindow(w);
    }

    /// <summary>
    /// At or above the cap, the info dialog opens; below it, the refill dialog opens. For example,
    /// with maxHearts 5, five hearts open LivesDialog and four open MoreLivesDialog.
    /// </summary>
    public void OnHeartsButtonClick()
    {
        if (GameController.Instance.GetHearts() >= ResourceManager.GetGameSettings().maxHearts)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("LivesDialog");
        }
        else
        {
            ManagerLocator.Get<IDialogManager>().Open<MoreLivesDialog>("MoreLivesDialog");
        }
    }

    /// <summary>
    /// The popup opens with a no-op callback, switches to the offers tab, hides the HUD until it
    /// closes, and records "default"/"coins_button" as its source.
    /// </summary>
    public void OnCoinsButtonClick()
    {
        UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankPopup.OpenPopup(x => { });
        bankPopup.OnOffersTabClick();
        bankPopup.HideHUDAndShowOnClose();
        bankPopup.SetSource("default", "coins_button");
    }

    /// <summary>
    /// Any count below 1, including 0 and negatives, hides the badge. The method does nothing when
    /// the badge background is unassigned, and it expects the count text to be assigned whenever
    /// the background is.
    /// </summary>
    public void OnSecretChestUpdateCount(int count)
    {
        if(_goSecretBankBG == null) return;

        if (count < 1)
        {
            _goSecretBankBG.SetActive(false);
        }
        else
        {
            _goSecretBankBG.SetActive(true);
            _secretBankCountT.text = count.ToString();
        }
    }

    /// <summary>
    /// Same popup flow as the coins button, but it stays on the popup's own starting tab and tags
    /// "secret_chest" as the source.
    /// </summary>
    public void OnSecretChestButtonClick()
    {
        UIBankPopup bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankPopup.OpenPopup(x => { });
        bankPopup.SetSource("default", "secret_chest");
        bankPopup.HideHUDAndShowOnClose();
    }

    /// <summary>
    /// TokenIsEmpty and RewardNotFound return silently, and ConnectionError shows the network
    /// dialog. Any other result queues PNRewardDialog with the rewards filled in by
    /// TryReceiveReward.
    /// </summary>
    public void OnPNButtonClick()
    {
        RewardsList rewards;
        PNGetRewardResult result = GameController.Instance.PN.TryReceiveReward(out rewards);
        if (result == PNGetRewardResult.TokenIsEmpty)
        {
            return;
        }

        if (result == PNGetRewardResult.ConnectionError)
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null,
                TypeMessage.ActionRequireNetwork);
            return;
        }

        if (result == PNGetRewardResult.RewardNotFound)
        {
            return;
        }

        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("PNRewardDialog", null, rewards);
    }

    /// <summary>
    /// Disables the level-load event before the start window opens. Unlike
    /// OnStartMatch3ButtonClick, it has no running-action guard and leaves the dialog queue flag
    /// alone.
    /// </summary>
    public void OnStarsButtonClick()
    {
        Match3Engine.LevelLoadController.DisableEvent();
        GameController.Instance.CurrentMatch3Getter.ShowStartWindow();
    }

    public void OnSettingsButtonClick()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("SettingsDialog");
    }

    public void OnInviteFriendsButtonClick()
    {
        SocialController.Instance.FriendsPlatform.TryOpenInviteFriends(InvitationType.MainScene);
    }

    public void OnFrendiesButtonClick()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("InvitationDialog");
    }

    /// <summary>
    /// Ignored while an action is running. Clearing StopShowQueue lets queued dialogs show again
    /// before the Match-3 start window opens. ActionManager.Instance is read without a HasInstance
    /// check, so the manager must already exist.
    /// </summary>
    public void OnStartMatch3ButtonClick()
    {
        if (ActionManager.Instance.IsRunning)
        {
            return;
        }

        ManagerLocator.Get<IDialogManager>().StopShowQueue = false;
        Match3Engine.LevelLoadController.DisableEvent();
        GameController.Instance.CurrentMatch3Getter.ShowStartWindow();
    }

    public void ShowDefaultPanel()
    {
        // An empty name switches to no child window. ShowHUD then restores the HUD, except in
        // Match3Scene.
        SwitchChildWindow(string.Empty);
        ShowHUD();
    }

    /// <summary>
    /// The order is: open the character dialog, hide the HUD and the scene icons, pause the
    /// passers, then raise IsCutSceneOpen. That flag is what stops OnChildWindowStateChanged from
    /// re-showing the HUD mid-cutscene.
    /// </summary>
    public void OpenCutScene(bool isParentQuest)
    {
        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
        dlg.OpenCutScene(isParentQuest);

        HideBottomElements();
        HideTopElements();
        ShowHideIcons(false);
        TurnOffSystems(true);

        ActionManager.Instance.IsCutSceneOpen = true;
    }

    /// <summary>
    /// Restores the icons and systems and clears the flag, but it does not show the top or bottom
    /// HUD groups. The caller must do that, for example through ShowDefaultPanel.
    /// </summary>
    public void HideCutScene()
    {
        ShowHideIcons(true);
        TurnOffSystems(false);


        ActionManager.Instance.IsCutSceneOpen = false;
    }

    /// <summary>
    /// Each customize or preview opener wraps the caller's callback. The callback runs first, then
    /// ShowDefaultPanel restores the HUD. A null callback throws only when the dialog reports back.
    /// </summary>
    public void OpenCustomizeBuildingWindow(Building building, Action<PopupCallbackParameters> callback,
        bool freeCustomization = false, string questId = null, BuildingSkinOption selectedSkin = null, SourceParameters? sourceParams = null)
    {
        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog");
        dlg.OpenForBuildingsChoose(building, x => {
            callback.Invoke(x);
            ShowDefaultPanel();
        }, freeCustomization, questId, selectedSkin, sourceParams: sourceParams);
    }

    public void OpenCustomizePetWindow(AnimalSkinCollectionElement petChar, Action<PopupCallbackParameters> callback,
        bool freeCustomization = false, string questId = null, AnimalSkinCollectionElement selectedSkin = null)
    {
        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog");
        dlg.OpenAnimalChoose(petChar, x => {
            callback.Invoke(x);
            ShowDefaultPanel();
        }, freeCustomization, questId, selectedSkin);
    }

    /// <summary>
    /// Routes through OnCustomizeWindowClosed, which does the same callback-then-ShowDefaultPanel
    /// sequence as the inline lambdas in the other openers.
    /// </summary>
    public void OpenCustomizePetWindowForPurchase(Action<PopupCallbackParameters> callback,
        bool freeCustomization = false, string questId = null, AnimalSkinCollectionElement selectedSkin = null)
    {
        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<PreviewDialog>("PreviewDialog");
        dlg.OpenAnimalPurchase(x => {
            OnCustomizeWindowClosed(callback, x);
        }, selectedSkin, freeCustomization, questId);
    }

    private void OnCustomizeWindowClosed(Action<PopupCallbackParameters> callback, PopupCallbackParameters x)
    {
        callback.Invoke(x);
        ShowDefaultPanel();
    }

    public void OpenCustomizeBuildingWindowForPurchase(Action<PopupCallbackParameters> callback, BuildingCollectionElementBase lot)
    {
        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<PreviewDialog>("PreviewDialog");
        dlg.OpenForBuildingPurchase(x => {
            callback.Invoke(x);
            ShowDefaultPanel();
        }, lot);
    }

    /// <summary>
    /// Ignored while an action is running. The HUD is hidden before the dialog opens, and the
    /// quests tab is selected afterwards.
    /// </summary>
    public void OpenJournal()
    {
        if (ActionManager.Instance.IsRunning)
        {
            return;
        }

        HideBottomElements();
        HideTopElements();

        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
        dlg.OpenDialog();
        dlg.OpenQuestsTab(true);
    }

    /// <summary>
    /// Skips the running-action guard and does not select the quests tab, so the dialog stays on
    /// whatever tab it opens with.
    /// </summary>
    public void ForceOpenJournal()
    {
        HideBottomElements();
        HideTopElements();

        var dlg = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
        dlg.OpenDialog();
    }

    public void ForceOpenMagicBox()
    {
        Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
    }

    public void OpenMagicBox()
    {
        Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
    }

    /// <summary>
    /// Hides the HUD, and nothing here restores it when the wardrobe closes.
    /// </summary>
    public void OpenWardrobe()
    {
        HideBottomElements();
        HideTopElements();
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("WardrobeDialog");
    }

    /// <summary>
    /// Only the hearts row is refreshed, because its "HUD.HeartsFull" text is the localized string
    /// this window sets itself.
    /// </summary>
    public void OnLanguageSwitch()
    {
        UpdateHeartsCount();
    }

    /// <summary>
    /// Does nothing in Match3Scene. Elsewhere it shows both HUD groups and re-enables the interior
    /// building icons that HideHUD disabled.
    /// </summary>
    public void ShowHUD()
    {
        if (SceneLoader.HasInstance && SceneLoader.Instance.CurrentSceneName == "Match3Scene")
        {
            return;
        }

        ShowBottomElements();
        ShowTopElements();
        iconsContainer.EnableInteriorIcons();
    }

    /// <summary>
    /// Unlike ShowHUD, this passes the caller's animation mode through and has no scene check.
    /// </summary>
    public void HideHUD(UIAnimationMode animMode = UIAnimationMode.Default)
    {
        HideBottomElements(animMode);
        HideTopElements(animMode);
        iconsContainer.DisableInteriorIcons();
    }

    /// <summary>
    /// Arrows are only recomputed while this window is visible. A hidden window leaves them as they
    /// were.
    /// </summary>
    public void UpdateFUEElements()
    {
        if (IsWindowVisible())
        {
            ShowFUETutorialArrows();
        }
    }

    public void OpenTournamentRating()
    {
        GameController.Instance.M3Tournaments.OnTournamentAction();
    }

    private void UpdateTournamentState()
    {
        bool tournamentEnabled = GameController.Instance.IsTournamentEnabled();
        // The tournament button's visibility follows the controller's enabled flag alone.
        // RefreshTournamentIcon chooses what appears inside it.
        _tournamentB.SetActive(tournamentEnabled);
    }

    /// <summary>
    /// Picks one of three icon states in this order. A user not ready for tournaments gets the
    /// generic icon. An offline user gets the no-connection icon. Otherwise the special icon
    /// appears if an ending tournament exists, and the generic one if not. When M3Tournaments is
    /// null, only the no-connection icon is cleared and the other two keep their previous state.
    /// </summary>
    private void RefreshTournamentIcon()
    {
        if (!GameController.Instance.IsUserReadyForTournaments())
        {
            _tournamentAll.SetActive(true);
            _tournamentSpecial.SetActive(false);
            _tournamentNoConnection.SetActive(false);
            return;
        }

        if (!GameServer.Instance.IsOnline())
        {
            _tournamentNoConnection.SetActive(true);
            _tournamentSpecial.SetActive(false);
            _tournamentAll.SetActive(false);
            return;
        }

        _tournamentNoConnection.SetActive(false);

        if (GameController.Instance.M3Tournaments != null)
        {
            // check specials
            M3Tournament tour = GameController.Instance.M3Tournaments.GetFirstEndingTournament(true);

            if (tour == null)
            {
                _tournamentSpecial.SetActive(false);
                _tournamentAll.SetActive(true);

                _tournamentTimer.gameObject.SetActive(false);
            }
            else
            {
                _tournamentAll.SetActive(false);
                _tournamentSpecial.SetActive(true);

                for (int i = 0; i < _tournamentSpecialSet.Length; i++)
                {
                    _tournamentSpecialSet[i].SetActive(i == (int)tour.Type);
                }
                // start timer; its text is found while the timer may still be hidden
                var timerT = _tournamentTimer.GetComponentInChildren<TextMeshProUGUI>(true);
                // Ticks once a second. The tournament and the text component are captured, so each
                // tick recomputes against the same end time.
                _tournamentTimer.StartUpdater(() => UpdateTournamentTimer(timerT, tour.EndTournamentTime), 1f);

                _tournamentTimer.gameObject.SetActive(true);
            }
        }
    }

    public void SetAddedTPointsCount(int count)
    {
        _tPointsAddScore = count;
    }

    public int GetAddedTPointsCount()
    {
        return _tPointsAddScore;
    }

    /// <summary>
    /// Does nothing unless points are pending. The text flies from 0.5 world units above the
    /// tournament icon down to the icon. For example, after SetAddedTPointsCount(30) the prefab
    /// reads "+30" and the counter drops to 0, so a second call plays nothing until points are set
    /// again.
    /// </summary>
    public void PlayTPointsAnim()
    {
        if (_tPointsAddScore > 0)
        {
            Vector3 canvasScale = UIMainController.Instance.GetUICanvas().GetComponent<RectTransform>().localScale;
            RectTransform pointRectT = _tournamentAll.GetComponent<RectTransform>();
            var anim = new UIFlyingAnimParams
            {
                startPoint = pointRectT.position + new Vector3(0, 0.5f, 0),
                endPoint = pointRectT.position,
                flyingAnimType = FlyingElementAnimType.tPointsAdded,
            };

            _flyTextPrefab.GetComponentInChildren<TextMeshProUGUI>().text = "+" + _tPointsAddScore.ToString();
            _tPointsAddScore = 0;

            RewardAnimation.PlayAnimation(anim, _flyTextPrefab);
        }	
    }

    private void UpdateTournamentTimer(TextMeshProUGUI timerT, int endTournamentTime)
    {
        // Remaining seconds are the end time minus the current server time. For example, an end of
        // 1000 with a server time of 940 shows 60 seconds.
        int time = endTournamentTime - GameServer.Instance.GetServerTime().value;
        timerT.text = TextUtils.SecondsToText(time);
        
        // The text is written before this check, so the final tick still displays the zero or
        // negative value before the icon reverts to the generic one.
        if (time < 1)
        {
            _tournamentTimer.StopUpdater();
            _tournamentSpecial.SetActive(false);
            _tournamentAll.SetActive(true);
        }
    }
    
    /// <summary>
    /// Full refresh, called from CreateWindow and OnProgressLoaded. Every field it touches must be
    /// assigned. Tournament visibility is set before the icon is chosen, as in the
    /// TournamentUpdated event.
    /// </summary>
    public void UpdateElements()
    {
        UpdateHeartsCount();
        UpdateCoinsCount();
        UpdateFrendiesIcon();
        UpdateStarsCount();
        UpdateLevelMatch3();
        UpdateMagicBoxButtonState();
        UpdateAdElements();
        UpdateUINotifications();
        UpdateSecretBank();
        UpdatePNRewardButton();
        UpdateTournamentState();
        RefreshTournamentIcon();
        UpdatePlacements();
        _googlePlayButton.UpdateIcons();
    }

    private void UpdatePlacements()
    {
        specialEventPlacements.UpdateIcons();
    }

    private void UpdateSecretBank()
    {
        // Shown only when a roulette controller exists and reports itself enabled. The check is
        // skipped entirely when the field is unassigned.
        if (_goSecretBank != null)
        {
            _goSecretBank.SetActive(GameController.Instance.Roulette != null &&
                                    GameController.Instance.Roulette.IsRouletteEnabled());
        }
    }

    private void UpdatePNRewardButton()
    {
        // Shown only when the PN controller exists and reports a pending reward. Unlike the secret
        // bank, this field is not null-checked.
        _goPNReward.SetActive(GameController.Instance.PN != null
                              && GameController.Instance.PN.IsPNReward());
    }

    private void UpdateLevelMatch3()
    {
        // Once the restricted pop-up has been shown, the level number is replaced by the infinity
        // icon and an empty label. Before that, the label shows the level of the Default Match-3
        // type.
        if (!GameController.Instance.IsRestrictedPopUpShownOneTime)
        {
            m3InfinityIcon.SetActive(false);
            levelMatch3TextElement.text = GameController.Instance.Match3ManagerGetter
                .GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level().ToString();
        }
        else
        {
            m3InfinityIcon.SetActive(true);
            levelMatch3TextElement.text = string.Empty;
        }
    }

    /// <summary>
    /// Does nothing until storage is ready. In the normal mode, it shows the heart count and either
    /// a recovery countdown or the localized "full" text. When hearts cannot be subtracted, the
    /// count is blanked and the timer counts down until they can be again. The plus icon and the
    /// timer icon always swap with the mode.
    /// </summary>
    public void UpdateHeartsCount()
    {
        GameController gameController = GameController.Instance;

        if (!StorageController.HasInstance || !StorageController.Instance.isReady)
        {
            return;
        }

        bool canLoseHeart = gameController.CanSubstractHeart();

        if (canLoseHeart)
        {
            heartsCountTextElement.text = gameController.GetHearts().ToString();

            if (!gameController.IsHeartsLimitReached())
            {
                timerUpdater.StartUpdater(() => { heartsTimerTextElement.text = GetHeartRecoveryTimeLeftString(); }, 1f);
            }
            else
            {
                timerUpdater.StopUpdater();
                heartsTimerTextElement.text = Language.Get("HUD.HeartsFull", "Common");
            }
        }
        else
        {
            heartsCountTextElement.text = string.Empty;
            timerUpdater.StartUpdater(() => { heartsTimerTextElement.text = GetTimeLeftNotLoseHeartsString(); }, 1f);
        }

        _heartPlusImg.SetActive(canLoseHeart);
        _timerImg.SetActive(!canLoseHeart);
    }

    private void UpdateUINotifications()
    {
        for (int i = 0; i < _uiNotificationElements.Length; i++)
        {
            _uiNotificationElements[i].UpdateGameObject();
        }
    }

    private string GetHeartRecoveryTimeLeftString()
    {
        // Only the Minutes and Seconds parts are formatted, so whole hours are not shown. For
        // example, 3725 seconds gives "02:05".
        TimeSpan recoveryTimeLeft = new TimeSpan(0, 0, GameController.Instance.GetHeartRecoveryTimeLeft());
        return string.Format("{0:00}:{1:00}", recoveryTimeLeft.Minutes, recoveryTimeLeft.Seconds);
    }

    private string GetTimeLeftNotLoseHeartsString ()
    {
        TimeSpan timeLeft = new TimeSpan(0, 0, GameController.Instance.GetTimeLeftNotLoseHearts());
        // The hours field appears only from one hour up: 3725 seconds gives "1:02:05" and 125
        // gives "02:05". TimeSpan.Hours excludes whole days, so 90000 seconds gives "1:00:00".
        if (timeLeft.Hours > 0)
        {
            return string.Format("{0:0}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
        }
        else
        {
            return string.Format("{0:00}:{1:00}", timeLeft.Minutes, timeLeft.Seconds);
        }
    }
    
    /// <summary>
    /// The parameterless overload reads the stored coin balance. The int overload takes the value
    /// carried by a CoinsUpdated event directly.
    /// </summary>
    void UpdateCoinsCount()
    {
        UpdateCoinsCount(GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
    }

    void UpdateCoinsCount(int amount)
    {
        coinsCountTextElement.text = amount.ToString();
    }

    /// <summary>
    /// The icon's visibility comes from game settings. The counter text is updated even while the
    /// icon is hidden.
    /// </summary>
    void UpdateFrendiesIcon()
    {
        friendiesIconGO.SetActive(ResourceManager.GetGameSettings().IsFriendiesIconEnabled());
        UpdateFrendiesCount(GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Frendies));
    }

    void UpdateFrendiesCount(int amount)
    {
        frendiesCounterTextElement.text = amount.ToString();
    }

    private void UpdateStarsCount ()
    {
        starsCounterTextElement.text = GameController.Instance.GetStars().ToString();
    }

    private void UpdateAdElements()
    {
        _watchAdElementWithTimer.UpdateElement();
    }
    private void UpdateFrendiesItemUI()
    {

    }

    private void UpdateMagicBoxButtonState()
    {
        _magicBoxButton.SetActive(false);
    }

    /// <summary>
    /// Affects only the character and plantation icon roots. Building icons are toggled by ShowHUD
    /// and HideHUD through iconsContainer.
    /// </summary>
    public void ShowHideIcons(bool show)
    {
        characterIconsContainer.iconsRoot.gameObject.SetActive(show);
        plantationIconsContainer.iconsRoot.gameObject.SetActive(show);
    }

    /// <summary>
    /// Passes the flag straight to PauseSystem. OpenCutScene passes true and HideCutScene passes
    /// false.
    /// </summary>
    public void TurnOffSystems(bool show)
    {
        PassersController.Instance.PauseSystem(show);
    }

    private void OnProgressLoaded(GameEventArgs args)
    {
        ShowHUD();
        ShowHideIcons(true);
        UpdateElements();
    }

    /// <summary>
    /// Besides the animated groups, this disables the notifications panel, hides the tutorial
    /// arrows and stops the default reward animation. ShowBottomElements does not restart that
    /// animation.
    /// </summary>
    public void HideBottomElements(UIAnimationMode animMode = UIAnimationMode.Default)
    {
        iconsAnimation.HideElement(animMode);
        journalButtonAnimation.HideElement(animMode);
        match3LevelButtonAnimation.HideElement(animMode);
        notificationsPanel.gameObject.SetActive(false);
        HideFUETutorialArrows();
        RewardAnimation.KillDefaultAnimation(true);
    }

    public void ShowBottomElements()
    {
        iconsAnimation.ShowElement(UIAnimationMode.Default);
        journalButtonAnimation.ShowElement(UIAnimationMode.Default);
        match3LevelButtonAnimation.ShowElement(UIAnimationMode.Default);
        notificationsPanel.gameObject.SetActive(true);
        ShowFUETutorialArrows();
    }

    /// <summary>
    /// True when neither the journal button nor the Match-3 button is animating. The icons group is
    /// not checked.
    /// </summary>
    public bool IsBottomElementsAnimationEnd()
    {
        return !journalButtonAnimation.IsAnimationPlaying() && !match3LevelButtonAnimation.IsAnimationPlaying();
    }

    /// <summary>
    /// Skipped until the game has started. Both arrows stay off in Match-3 mode or while any child
    /// window is open. Because needKeysTutorialActive selects between them, at most one arrow is
    /// ever on: the Match-3 arrow while keys are needed, otherwise the journal arrow when the
    /// complete-quest tutorial applies.
    /// </summary>
    void ShowFUETutorialArrows()
    {
        if (!GameController.HasInstance || !GameController.Instance.GameStarted)
        {
            return;
        }

        bool needKeysTutorialActive = GameController.Instance.FUE.ShouldShowNeedKeysFUE();
        bool isAnyChildWindowOpened = IsAnyChildWindowOpened();
        _fueMatch3Button.SetActive(!GameController.Instance.isMatch3Mode && needKeysTutorialActive && !isAnyChildWindowOpened);
        _fueJournalButton.SetActive(!GameController.Instance.isMatch3Mode && !needKeysTutorialActive && !isAnyChildWindowOpened && GameController.Instance.FUE.ShouldShowCompleteQuestFUE());
    }

    void HideFUETutorialArrows()
    {
        _fueJournalButton.SetActive(false);
        _fueMatch3Button.SetActive(false);
    }

    public void HideTopElements(UIAnimationMode animMode = UIAnimationMode.Default)
    {
        topElementsAnimation.HideElement(animMode);
    }

    public void ShowTopElements()
    {
        topElementsAnimation.ShowElement(UIAnimationMode.Default);
    }

    /// <summary>
    /// Subscribers are cleared after the call, so each batch of handlers runs at most once.
    /// </summary>
    protected virtual void AnimationsCompleted()
    {
        if (OnAnimationsCompleted != null)
        {
            OnAnimationsCompleted();
        }
        OnAnimationsCompleted = null;

    }

    /// <summary>
    /// Unity calls this on focus changes. Regaining focus rechecks infinite hearts before redrawing
    /// the hearts row, and losing focus does nothing. GameController.Instance must already exist
    /// when this runs.
    /// </summary>
    void OnApplicationFocus(bool status)
    {
        if (!GameController.Instance.GameStarted)
        {
            return;
        }

        if (status)
        {
            GameController.Instance.CheckReliableInfinityHearts();
            UpdateHeartsCount();
        }
    }

    /// <summary>
    /// Raised at the end of every ReceiveUIEvents call, whatever the event type.
    /// </summary>
    public UnityEvent OnFinishInit;
}
