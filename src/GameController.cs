/*
 * Acts as the central game hub: a singleton that survives scene loads, builds and owns the
 * gameplay controllers, and passes Unity callbacks on to them. Reset builds the controllers in a
 * fixed order and registers most of them as game units. Each unit gets a reset call when it is
 * registered, and later gets scene-change notices and broadcast game events; units that also
 * update are ticked from Update once GameStarted is set. Player progress lives in
 * StorageController, and the heart, infinity-heart, retention and session bookkeeping here reads
 * and writes it every frame. Scene changes, pause and quit trigger saves, notification scheduling
 * and deferred garden-load actions, while thin wrappers forward booster and match-3 calls to their
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.AI;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using Assets.Scripts.UI;
using Match3Engine;
using UnityEngine;

/// <summary>
/// Unity keeps this component type attached next to the controller; its singleton instance is
/// initialised in Reset and again on each later garden entry.
/// </summary>
[RequireComponent(typeof(SimpleMonoSingleton<MessagesManager>))]

public class GameController : MonoSingleton<GameController>
{
    /// <summary>
    /// Used by UpdateRetention to turn elapsed seconds since account creation into whole days, e.g.
    /// 200000 / 86400 = 2 with integer division.
    /// </summary>
    private const int OneDayInSeconds = 86400;

    public MailSystem MailSystem { get; private set; }


    /// <summary>
    /// Minutes between the stored last session time and now, computed once per Reset;
    /// ResetAbsenceTime zeroes it.
    /// </summary>
    public float AbsenceTimeInMinutes { get; private set; }

    #region Game properties
    public bool IsRestrictedPopUpShownOneTime { get; set; }

    #region Journal controller
    /// <summary>
    /// Controls all actions with journal
    /// </summary>
    public JournalController Journal { get; private set; }
    #endregion

    #region Magic box controller
    /// <summary>
    /// Controls all actions with magic box
    /// </summary>
    public MagicBoxController MagicBox { get; private set; }
    #endregion

    #region Notifications controller
    /// <summary>
    /// Controls all actions with notifications
    /// </summary>
    public NotificationsController Notifications { get; private set; }
    #endregion

    #region Location controller
    /// <summary>
    /// Controls all actions with locations
    /// </summary>
    public LocationController Locations { get; set; }
    #endregion

    #region FUE controller
    /// <summary>
    /// Controls all actions with FUE
    /// </summary>
    public FUEController FUE { get; set; }
    #endregion

    #region Special offers controller
    /// <summary>
    /// Controls all actions with special offers
    /// </summary>
    public SpecialOffersController SpecialOffers { get; set; }
    #endregion


    #region Ads controller
    /// <summary>
    /// Controls all actions with ads
    /// </summary>
    public AdsController Ads { get; set; }
    #endregion


    #region Daily Challenge
    /// <summary>
    /// Controls all actions with Daily Challenge System
    /// </summary>
    public DailyChallengeSystem DailyChallenges { get; set; }
    #endregion

    #region Game Events
    /// <summary>
    /// Queue that handles ui game events
    /// </summary>
    public GameEventsQueue GardenSceneGameEventsQueue { get; set; }
    #endregion

    #region Invitation
    /// <summary>
    /// Controls all actions with invitations
    /// </summary>
    public InvitationController Invitation { get; set; }
    #endregion

    #region Plantation
    /// <summary>
    /// Controls all actions with plants
    /// </summary>
    public PlantationController Plantation { get; set; }
    #endregion

    #region MyShop
    /// <summary>
    /// Controls all actions with shop
    /// </summary>
    public MyShopController MyShop { get; set; }
    #endregion

    #region EnvironmentInteraction
    /// <summary>
    /// Controls all actions with Environment
    /// </summary>
    public EnvInteractionController EnvironmentInterection { get; set; }
    #endregion

    #region ABController
    /// <summary>
    /// Controls all actions with ABController
    /// </summary>
    public ABController AB { get; set; }
    #endregion

    #region UINotificationsController
    /// <summary>
    /// Controls displaying UI notification controller
    /// </summary>
    public UINotificationsController UINotifications { get; set; }
    #endregion

    #region RouletteController
    /// <summary>
    /// Controls actions with roulette
    /// </summary>
    public RouletteController Roulette { get; set; }
    #endregion

    #region DailyBonusController
    /// <summary>
    /// Controls actions with daily bonus
    /// </summary>
    public DailyBonusController DailyBonus { get; set; }
    #endregion

    #region RemindersController
    /// <summary>
    /// Controls actions with reminders
    /// </summary>
    public RemindersController Reminders { get; set; }
    #endregion

    #region UserFeedbackController
    /// <summary>
    /// Controls actions with UserFeedback
    /// </summary>
    public UserFeedbackController UserFeedback { get; set; }
    #endregion

    #region Pets controller
    public PetsController MyPets { get; set; }
    #endregion

    #region Characters controller
    public CharactersController Characters { get; set; }
    #endregion

    #region Match 3 tournaments controller
    public IMatch3TournamentController M3Tournaments { get; set; }
    #endregion

    #region GameResources controller
    public GameResourcesController GameResources { get; set; }
    #endregion

    #region WayPoints controller
    public WPController WayPoints { get; set; }
    #endregion

    #region SpecialEventsController controller
    public SpecialEventsController SpecialEvents { get; set; }
    #endregion

    #region PNController controller
    public PNController PN { get; set; }
    #endregion

    /// <summary>
    /// Set false at the start of Reset and true only after every controller in Reset is built;
    /// Update and OnApplicationPause return at once while it is false.
    /// </summary>
    public bool GameStarted { get; private set; }
    /// <summary>
    /// Time.time of the last resume from pause; it stays 0 until the first resume.
    /// </summary>
    public float LastApplicationReleaseTime { get; private set; }
    #endregion

    /// <summary>
    /// One-shot callback: it runs and is cleared on the next entry into GardenScene from a scene
    /// other than GameStart; when it is null, that entry saves progress instead.
    /// </summary>
    public System.Action OnGardenLoaded;
    /// <summary>
    /// Init subscribes OnLocationAssetsLoaded to this delegate, so invoking it raises
    /// LocationAssetsLoaded to the registered units and then applies quest fixes.
    /// </summary>
    public System.Action OnLocationAssetsLoad;

    /// <summary>
    /// Actions deferred while in match-3 mode; they run in insertion order and are cleared when
    /// GardenScene is next entered from a scene other than GameStart.
    /// </summary>
    private List<System.Action> _actionsOnGardenLoad = new List<System.Action>();
    private List<AnimationObject> _animationObjects = new List<AnimationObject>();
    /// <summary>
    /// All registered units receive resets, scene changes and game events; the IUpdateableUnit
    /// subset is kept in its own list so UpdateGameUnits needs no type test each frame. Reset
    /// replaces both lists, dropping earlier units.
    /// </summary>
    private List<IGameUnit> _units = new List<IGameUnit>();
    private List<IUpdateableUnit> _updateableUnits = new List<IUpdateableUnit>();

    private Assets.Scripts.AI.AIActions _aiActions;
    private GameSettings _settings;
    private GameObject _cashedWaypoints;
    private CameraController _cachedCameraController;

    /// <summary>
    /// These event args are built once and reused for every broadcast, so a receiver that stores or
    /// edits one sees the same shared instance each time.
    /// </summary>
    private GameEventArgs _questCompletedArgs = new GameEventArgs
    {
        eventType = GameEventType.QuestCompleted
    };
    private UIEventsArgs _uiQuestCompletedArgs = new UIEventsArgs
    {
        eventType = UIEventType.QuestCompleted
    };
    private GameEventArgs _progressLoadedArgs = new GameEventArgs
    {
        eventType = GameEventType.ProgressLoaded
    };

    /// <summary>
    /// True only while PlayQuests is fast-forwarding quests.
    /// </summary>
    public bool isQuestsPassImmediately = false;
    /// <summary>
    /// Cleared at the end of Reset; while true, AddActionOnGardenLoadOrInvoke defers actions and
    /// both SceneLoadingFinished handlers skip their garden work.
    /// </summary>
    public bool isMatch3Mode = false;

    public Assets.Scripts.AI.AIActions Actions;

    public InviteController Invite;
    /// <summary>
    /// Set by Reset when an unfinished match-3 level is found at startup; that level is then
    /// counted as lost.
    /// </summary>
    public bool wasLoadedFromMatch3 = false;

    /// <summary>
    /// Serialized assets tagged with the interface each one is expected to implement; the getters
    /// at the end of the class cast them lazily.
    /// </summary>
    [ValidateAttribute(typeof(ITypeManager)), SerializeField] private ScriptableObject Match3Manager;
    [ValidateAttribute(typeof(ICrossCurrencyManager)), SerializeField] private ScriptableObject CrossCurrencyManager;
    private IMatch3Manager _CurrentMatch3;
    private ITypeManager _Match3Manager;
    private ICrossCurrencyManager _CrossCurrencyManager;

    /// <summary>
    /// Unity singleton setup. It keeps the object across scene loads, creates the AI actions
    /// holder, and creates the storage and social singletons only if they do not exist yet.
    /// Subscribing OnLocationAssetsLoaded here means LocationAssetsLoaded reaches whichever units
    /// are registered when the delegate fires.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        Actions = new Assets.Scripts.AI.AIActions();
        if (!StorageController.HasInstance)
        {
            StorageController.CreateInstance(false);
        }
        if (!SocialController.HasInstance)
        {
            SocialController.CreateInstance(false);
        }

        OnLocationAssetsLoad += OnLocationAssetsLoaded;
    }

    /// <summary>
    /// Selects the default match-3 type as current. Reset calls this first, so CurrentMatch3Getter
    /// refers to the default type while startup checks for an interrupted level.
    /// </summary>
    public void InitManagers()
    {
        UpdateGameStatus(Match3Type.Default);
    }

    /// <summary>
    /// Full startup path: it prepares in-app purchase data, runs Reset, then creates special offers
    /// and ads (ads as a game unit), loads location assets and hooks scene changes. Because
    /// SpecialOffers and Ads are created only here, code reachable from Reset checks them for null.
    /// Plantation.Init runs here because Reset only constructs and registers the plantation
    /// controller.
    /// </summary>
    public void FullReset()
    {
        IapController.CreateInstance(true);
        IapController.Instance.ReadAdditionalProductsData();
        Reset();
        SpecialOffers = new SpecialOffersController();
        Ads = new AdsController();
        AddGameUnit(Ads);
        Locations.LoadLocationAssets();
        SceneLoader.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
        Plantation.Init();
    }

    /// <summary>
    /// Rebuilds the controllers from saved progress, and order matters. The core units exist before
    /// LoadProgress, and MagicBox.ApplyProgress and AB run after it. ProgressLoaded is raised only
    /// to units registered by that point, so Roulette, DailyBonus, the tournament controller and
    /// later units do not receive it. GameStarted becomes true only after characters are spawned
    /// and journal progress is applied; absence time, return bonus and infinity hearts are
    /// evaluated after that.
    /// </summary>
    public void Reset()
    {
        InitManagers();
        GameStarted = false;
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("GameController reset");
        }
        // Fresh lists drop any units from a previous reset before the new ones are registered.
        _units = new List<IGameUnit>();
        _updateableUnits = new List<IUpdateableUnit>();

        //Clear invite
        ResetInvite();

        // Create game events queue
        GardenSceneGameEventsQueue = new GameEventsQueue();
        AddGameUnit(GardenSceneGameEventsQueue);

        Characters = new CharactersController();
        AddGameUnit(Characters);

        MailSystem = new MailSystem();

        Journal = new JournalController();
        Journal.ReadXml();
        MagicBox = new MagicBoxController();
        MagicBox.ReadXml();
        MagicBox.ReadShopElementsData();
        MagicBox.ReadPlantElementsData();
        Plantation = new PlantationController();
        AddGameUnit(Plantation);
        MyPets = new PetsController();
        AddGameUnit(MyPets);
        EnvironmentInterection = new EnvInteractionController();
        AddGameUnit(EnvironmentInterection);

        Notifications = new NotificationsController();
        FUE = new FUEController();
        DailyChallenges = new DailyChallengeSystem();
        AddGameUnit(DailyChallenges);
        SpecialEvents = new SpecialEventsController();
        AddGameUnit(SpecialEvents);
        Invitation = new InvitationController();
        AddGameUnit(Invitation);

        LoadProgress();
        MagicBox.ApplyProgress();
        AB = new ABController();
        AB.Initialize();

        GameResources = new GameResourcesController();
        AddGameUnit(GameResources);

        UINotifications = new UINotificationsController();
        UINotifications.Init();
        AddGameUnit(UINotifications);


        Locations = new LocationController();

        // An unfinished match-3 level found at startup is counted as lost, and the flag records
        // that the session resumed from match-3.
        if (CurrentMatch3Getter.IsMatch3LevelWasStarted())
        {
            wasLoadedFromMatch3 = true;
            CurrentMatch3Getter.LoseMatch3Level("On game start");
        }

        StorageController.Instance.ApplyLocationProgress();

        QuestSystem.Instance.Initialize();
        GetMainCamera().UpdateCameraSettings();

        RaiseEvent(_progressLoadedArgs);
        UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
        {
            eventType = UIEventType.ProgressLoaded
        });
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
        {
            eventType = UIEventType.UpdateFrendiesIcon
        });

        Roulette = new RouletteController();
        AddGameUnit(Roulette);

       DailyBonus = new DailyBonusController();
       AddGameUnit(DailyBonus);

        // Picks the idle controller when tournaments are disabled, otherwise the real or the mock
        // one depending on useFakeTournamentServer; whichever is chosen is registered as a unit.
        if(ResourceManager.GetTournamentSettings().disableTournaments)
        {
            M3Tournaments = new IdleM3TournamentController();
        }
        else
        {
            if (!ResourceManager.GetTournamentSettings().useFakeTournamentServer)
                M3Tournaments = new Match3TournamentsController();
            else
                M3Tournaments = new MockMatch3TournamentController();
        }
        AddGameUnit(M3Tournaments);

        Reminders = new RemindersController();
        AddGameUnit(Reminders);

        UserFeedback = new UserFeedbackController();
        AddGameUnit(UserFeedback);

        PN = new PNController();
        AddGameUnit(PN);

        StorageController.Instance.SpawnSavedCharacters(true);

        MoveCameraToMainCharacter();

        MyShop = new MyShopController();
        AddGameUnit(MyShop);

        MyPets.RefreshPets();

        WayPoints = new WPController();
        AddGameUnit(WayPoints);

        AnalyticsController.Instance.TrackGameLoaded();

        StorageController.Instance.ApplyJournalProgress();

        GameStarted = true;

        // Converts the seconds difference to minutes, e.g. 5400 s × 0.016666668 ≈ 90 minutes.
        AbsenceTimeInMinutes = (DateTimeUtils.GetCurrentTime() - StorageController.Instance.GetLastSessionTime()) * 0.016666668f;

        CheckForReturnBonus();
        CheckReliableInfinityHearts();
        SimpleMonoSingleton<MessagesManager>.Instance.Init();

        // Records an existing login at once; otherwise the flag waits for a later successful login
        // through OnFbLogin.
        if (SocialController.Instance.FriendsPlatform.IsLoggedIn())
        {
            StorageController.Instance.Progress.EverLoginToFacebook = true;
        }
        else
        {
            SocialController.Instance.FriendsPlatform.OnFbLogin += OnFbLogin;
        }

        FUE.ShowGardenSceneFUE();
        CheckForGameUpdates();

        IsRestrictedPopUpShownOneTime = false;
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
        {
            eventType = UIEventType.Match3LevelUpdated
        });

        // Creates the match-3 level loader from resources only if none exists yet. A missing
        // resource throws here, so isMatch3Mode and the later steps of Reset do not run.
        if (!MonoSingleton<LevelLoadController>.HasInstance)
        {
            LevelLoadController levelManager = ResourceManager.GetResource<LevelLoadController>("Match3", "LevelLoadController");
            if (levelManager == null)
            {
                throw new NullReferenceException("Can't find resources : LevelLoadController in Match3 folder");
            }
            Instantiate(levelManager);
        }
        isMatch3Mode = false;

        AppUtils.UpdateDragThreshold(ResourceManager.GetGameSettings().sceneDragThreshold);

        SocialServices.Init();
    }

    /// <summary>
    /// Replaces the invite controller and registers it, so the new one receives OnGameReset
    /// immediately.
    /// </summary>
    private void ResetInvite()
    {
        Invite = new InviteController();
        AddGameUnit(Invite);
    }

    private void OnFbLogin(bool succes)
    {
        if (succes)
        {
            StorageController.Instance.Progress.EverLoginToFacebook = true;
        }
    }

    /// <summary>
    /// Units receive LocationAssetsLoaded before the quest fixes are applied.
    /// </summary>
    private void OnLocationAssetsLoaded()
    {
        GameEventArgs args = new GameEventArgs();
        args.eventType = GameEventType.LocationAssetsLoaded;
        RaiseEvent(args);
        QuestSystem.Instance.ApplyFixes();
    }

    /// <summary>
    /// Registers a unit and calls its OnGameReset at once, before any later unit is constructed;
    /// units that implement IUpdateableUnit are also ticked from Update. Registering the same unit
    /// twice adds it twice, and it then receives every event twice.
    /// </summary>
    private void AddGameUnit(IGameUnit gameUnit)
    {
        _units.Add(gameUnit);
        gameUnit.OnGameReset();
        IUpdateableUnit updateableGameUnit = gameUnit as IUpdateableUnit;
        if (updateableGameUnit != null)
        {
            _updateableUnits.Add(updateableGameUnit);
        }
    }

    /// <summary>
    /// Handles scene switches. arg0 is the scene left and arg1 the scene entered, as the GameStart
    /// and Match3Scene checks show. Entering GardenScene restores the HUD and dialog queue. A
    /// garden entry that does not come from GameStart also respawns saved characters when storage
    /// is ready, runs deferred actions, reloads location assets, and either runs OnGardenLoaded or
    /// saves. Every unit hears the change before that garden work.
    /// </summary>
    void SceneManager_activeSceneChanged(string arg0, string arg1)
    {
        if (arg1 == "GardenScene")
        {
            Input.multiTouchEnabled = true;
            ManagerLocator.Get<IDialogManager>().StopShowQueue = false;
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
            ManagerLocator.Get<IDialogManager>().OpenNextDialogInQueue();
        }

        if (arg1 == "GardenScene" && arg0 != "GameStart" && StorageController.Instance.isReady)
        {
            StorageController.Instance.SpawnSavedCharacters(false);
        }

        foreach (var unit in _units)
        {
            unit.OnLevelChanged(arg1);
        }

        if (arg1 == "GardenScene" && arg0 != "GameStart")
        {
            // The list is cleared only after the loop, so an action that calls
            // AddActionOnGardenLoad here would modify the list while it is being enumerated, and
            // List enumeration throws on that.
            foreach (var action in _actionsOnGardenLoad)
            {
                action.Invoke();
            }
            _actionsOnGardenLoad.Clear();

            if (Locations != null)
            {
                Locations.LoadLocationAssets();
                Plantation.Init();
                MoveCameraToMainCharacter();
            }
            SimpleMonoSingleton<MessagesManager>.Instance.Init();

            ClearSelectedBoosters();

            // OnGardenLoaded fires once and is cleared; the save below runs only when no such
            // callback is waiting.
            if (OnGardenLoaded != null)
            {
                OnGardenLoaded();
                OnGardenLoaded = null;
            }
            else
            {
                StorageController.Instance.SaveAll(false);
            }

            if (FUE != null)
            {
                FUE.ShowGardenSceneFUE();
            }

            if (SpecialOffers != null)
            {
                SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
            }

            // A zero-quests event is queued on every garden entry that does not come from
            // GameStart.
            GardenSceneGameEventsQueue.Enqueue(new RunZeroQuestsGameEvent());

            UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs
            {
                eventType = UIEventType.UpdateFrendiesIcon
            });
            
        }
        else if (arg1 == "Match3Scene")
        {
            // Entering match-3 pauses the garden's passers and animals.
            PassersController.Instance.PauseSystem(true);
            AnimalsController.Instance.PauseSystem(true);            
        }
        if (Ads!= null)
        {
            Ads.OnLevelChanged(arg1);
        }

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("is after winning: " + StorageController.Instance.Progress.WinningStreak);
        }

        // After a return from match-3 with a winning streak, the feedback window is tried first;
        // the journal opens only if no dialog is open at that point.
        if (StorageController.Instance.Progress.WinningStreak > 0 && arg0 == "Match3Scene" && arg1 == "GardenScene")
        {
            CheckForLevelCompletedReminders();
            if (ManagerLocator.Get<IDialogManager>().HasOpenedDialogs())
                return;
            OpenJournal();
        }
    }

    /// <summary>
    /// Opens the journal only when the quest-completion FUE applies, a winning streak exists and
    /// the garden is the current scene. Removing before adding keeps at most one TestOpen
    /// subscription. If no action sequence is running, the subscription is dropped and the journal
    /// opens at once; otherwise it opens when the running quest finishes.
    /// </summary>
    private void OpenJournal()
    {
        bool shouldShowJournal = (FUE.ShouldShowCompleteQuestFUE() &&
                                  StorageController.Instance.Progress.WinningStreak > 0 &&
                                  (SceneLoader.Instance.CurrentSceneName == "GardenScene"));
        if (shouldShowJournal)
        {
            ActionManager.Instance.OnQuestFinish -= TestOpen;
            ActionManager.Instance.OnQuestFinish += TestOpen;

            if (!ActionManager.Instance.IsRunning)
            {
                ActionManager.Instance.OnQuestFinish -= TestOpen;
                TestOpen();
            }
        }
    }

    /// <summary>
    /// Unsubscribes itself after opening, so one subscription opens the journal at most once.
    /// </summary>
    private void TestOpen()
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
        ActionManager.Instance.OnQuestFinish -= TestOpen;
    }

    /// <summary>
    /// Caches the scene camera controller. Unity's overloaded null check treats a destroyed
    /// controller as null, so a new one is searched for after a scene reload; the result is null
    /// when none exists.
    /// </summary>
    public CameraController GetMainCamera()
    {
        if (_cachedCameraController == null)
        {
            _cachedCameraController = FindObjectOfType<CameraController>();
        }

        return _cachedCameraController;
    }

    /// <summary>
    /// Does nothing when there is no main character or no camera; otherwise it moves the camera
    /// toward the character at default priority.
    /// </summary>
    public void MoveCameraToMainCharacter()
    {
        var mainCharacter = Characters.mainCharacter;
        if (mainCharacter && GetMainCamera())
        {
            GetMainCamera().MoveCameraByTargetPosition(mainCharacter.transform.position, GetMainCamera().defaultLerpValue, CameraController.CommandPriority.Default);
        }
    }

    /// <summary>
    /// Tries the level feedback window; any exception is logged so the scene-change handling that
    /// called it carries on.
    /// </summary>
    public void CheckForLevelCompletedReminders()
    {
        try
        {
            bool isFeedbackTime = UserFeedback != null && UserFeedback.TryDisplayLevelFeedbackWindow();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void OnPNReceived()
    {
        if (PN != null)
        {
            PN.ReadRewardTokens();
        }
    }

    /// <summary>
    /// Sets the current match-3 type on the type manager; CurrentMatch3Getter reads it back on
    /// every access.
    /// </summary>
    public void UpdateGameStatus(Match3Type type)
    {
        Match3ManagerGetter.SetCurrentMatch3Type(type);
    }

    public IMatch3Manager GetCurrentMatch3TypeByType(Match3Type type)
    {
        return Match3ManagerGetter.GetMatch3TypeByType(type);
    }

    /// <summary>
    /// Per-frame work, skipped until Reset finishes, in this order: progress bookkeeping, timed
    /// offers and challenges, updateable units, then the event queue. A left mouse press also
    /// refocuses the app through WebGLUtils.
    /// </summary>
    private void Update()
    {
        if (!GameStarted) return;        
        UpdateGame();
        UpdateTimedOffers();
        UpdateTimedChallenges();
        UpdateGameUnits();
        UpdateGameEventsQueue();

        if (Input.GetMouseButtonDown(0))
        {
            WebGLUtils.AppFocus();
        }
    }

    /// <summary>
    /// Count is re-read on each pass, so a unit registered during this loop is ticked in the same
    /// frame.
    /// </summary>
    private void UpdateGameUnits()
    {
        for (var i = 0; i < _updateableUnits.Count; i++)
        {
            _updateableUnits[i].Update();
        }
    }

    /// <summary>
    /// Only the Android version is compared. With stored 11 and configured 12, the update counts as
    /// new, UpdRewardRecieved is cleared and GetRewardForUpdate is set; a configured 0 skips the
    /// comparison. Both stored versions are then overwritten with the configured ones
    /// unconditionally, so the next start finds no newer version.
    /// </summary>
    private void CheckForGameUpdates()
    {
        var gameSettings = ResourceManager.GetGameSettings();
        var progressData = GetProgress();
        if (gameSettings.getRewardForUpdate)
        {
            var isNewUpdate = false;

            if (gameSettings.actualAndroidVersion != 0 && gameSettings.actualAndroidVersion > progressData.CurrentAndroidVersion)
            {
                isNewUpdate = true;
                progressData.UpdRewardRecieved = false;
            }
            if (isNewUpdate && !progressData.UpdRewardRecieved)
            {
                progressData.GetRewardForUpdate = true;
            }
        }

        progressData.CurrentAndroidVersion = gameSettings.actualAndroidVersion;
        progressData.CurrentIOSVersion = gameSettings.actualIOSVersion;
    }
    
    public bool IsTournamentEnabled()
    {
        var tournamentSettings = ResourceManager.GetTournamentSettings();
        return tournamentSettings != null && !tournamentSettings.disableTournaments;
    }

    /// <summary>
    /// Ready means settings exist, tournaments are enabled, and the default match-3 level is at
    /// least minM3LevelForTournaments, e.g. level 20 with a minimum of 20 qualifies.
    /// </summary>
    public bool IsUserReadyForTournaments()
    {
        var tournamentSettings = ResourceManager.GetTournamentSettings();
        return tournamentSettings != null && !tournamentSettings.disableTournaments 
            && Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level() >= tournamentSettings.minM3LevelForTournaments;
    }
    #region GAME EVENTS

    /// <summary>
    /// Delivers the event synchronously to units in registration order; a unit registered while the
    /// loop runs also receives it because Count is re-read.
    /// </summary>
    public void RaiseEvent(GameEventArgs args)
    {
        for (var i = 0; i < _units.Count; i++)
        {
            _units[i].OnGameEvent(args);
        }
    }

    public string GetUserInput(string key)
    {
        return StorageController.Instance.SavesData.GetUserInput(key);
    }

    /// <summary>
    /// An empty key is ignored but a null key is passed on; each accepted set saves all progress.
    /// </summary>
    public void SetUserInput(string key, string value)
    {
        if (key == string.Empty)
            return;
        StorageController.Instance.SavesData.SetUserInput(key, value);
        StorageController.Instance.SaveAll(false);
    }

    #endregion

    public void ResetAbsenceTime()
    {
        AbsenceTimeInMinutes = 0;
    }

    /// <summary>
    /// Reads all saved data, then refreshes analytics user info and level only when analytics
    /// exists. Reset calls this after the core units are registered.
    /// </summary>
    public void LoadProgress()
    {
        StorageController.Instance.ReadAll();

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.UpdateUserInfo();
            AnalyticsController.Instance.SetLevel(StorageController.Instance.Progress.Match3Level);
        }
    }

    /// <summary>
    /// Defers the action to the next garden entry while in match-3 mode; otherwise it runs the
    /// action now.
    /// </summary>
    public void AddActionOnGardenLoadOrInvoke(System.Action action)
    {
        if (MonoSingleton<GameController>.Instance.isMatch3Mode)
            AddActionOnGardenLoad(action);
        else action.Invoke();
    }

    public void AddActionOnGardenLoad(System.Action action)
    {
        _actionsOnGardenLoad.Add(action);
    }

    /// <summary>
    /// Ignored before the game starts or when no progress is loaded. Going to the background saves
    /// and schedules local notifications; coming back checks the return bonus, cancels them and
    /// stamps LastApplicationReleaseTime. Ads and special offers are told in both cases when they
    /// exist.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!GameStarted) return;

        if (StorageController.Instance.Progress == null) 
            return;
        
        if (pauseStatus)
        {
            StorageController.Instance.SaveAll(true);
            Notifications.ScheduleAllLocalNotifications();
        }
        else
        {
            CheckForReturnBonus();
            Notifications.CancelAllLocalNotifications();
            LastApplicationReleaseTime = Time.time;
        }

        if (Ads != null)
        {
            Ads.CurrentAdsProvider.OnApplicationPause(pauseStatus);
        }

        if (SpecialOffers != null)
        {
            SpecialOffers.OnPause(pauseStatus);
        }
    }

    /// <summary>
    /// Saves and schedules notifications without checking GameStarted, unlike the pause handler.
    /// </summary>
    public void OnApplicationQuit()
    {
        StorageController.Instance.SaveAll(true);
        if (Notifications != null)
        {
            Notifications.ScheduleAllLocalNotifications();
        }
        if (Ads != null)
        {
            Ads.CurrentAdsProvider.Unitialize();
        }
    }

    public bool IsProgressLoaded()
    {
        return StorageController.Instance.isReady;
    }

    /// <summary>
    /// Grants the coins once per save: the flag is set before the coins are added, so later calls
    /// do nothing.
    /// </summary>
    public void AddFbRewardCoins(int amount)
    {
        if (!StorageController.Instance.Progress.FbRewardReceived)
        {
            StorageController.Instance.Progress.FbRewardReceived = true;
            CurrencyGetter.FindForCoins().AddCoins(amount, false, false, true);
            if (AnalyticsController.HasInstance)
            {
                AnalyticsController.Instance.TrackCoinsEarned(amount, "fb_reward", "location");
            }
        }
    }

    public int GetHearts()
    {
        return StorageController.Instance.Progress.Hearts;
    }

    public int GetStars()
    {
        return StorageController.Instance.Progress.Stars;
    }

    /// <summary>
    /// Returns the first configured reward of the current level balance, or null when the list is
    /// empty.
    /// </summary>
    public Match3Level.LevelReward GetLevelReward()
    {
        if(LevelLoadController.Instance.currLevelBalance.levelRewards.Count > 0)
        {
            return LevelLoadController.Instance.currLevelBalance.levelRewards[0];
        }
        return null;
    }

    /// <summary>
    /// Returns Unknown and logs an error when the current level has no reward.
    /// </summary>
    public CrossCurrency GetTypeForCurrentLevel()
    {
        if(GetLevelReward() != null)
        {
            return GetLevelReward().type;
        }
        Debug.LogError("CrossCurrency is emty now");
        return CrossCurrency.Unknown;
    }

    /// <summary>
    /// Returns 0 when the level reward currency is Unknown, otherwise the owned amount of that
    /// currency.
    /// </summary>
    public int GetCurrency()
    {
        if (GetTypeForCurrentLevel() == CrossCurrency.Unknown)
            return 0;

        return CurrencyGetter.GetCurrency(GetTypeForCurrentLevel());
    }


    /// <summary>
    /// Takes a heart only when at least one remains and no infinity time is left; during infinity
    /// hearts it returns false and the count stays unchanged.
    /// </summary>
    public bool TrySubstractHeart(string type = "")
    {
        if (StorageController.Instance.Progress.Hearts > 0 && CanSubstractHeart())
        {
            RemoveOneHeart(type);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Heart loss is blocked while InfLeftDuration is positive.
    /// </summary>
    public bool CanSubstractHeart()
    {
        return StorageController.Instance.Progress.InfLeftDuration <= 0 ? true : false;
    }

    public int GetTimeLeftNotLoseHearts()
    {
        return StorageController.Instance.Progress.InfLeftDuration;
    }

    /// <summary>
    /// Reconciles the stored remaining infinity duration with its stored end time. temp is how far
    /// now plus the remaining duration overshoots the end time. With now 1000, end 1100 and left
    /// 150, temp is 50 and left becomes 100, which matches the end time again. A temp outside the
    /// accepted range, or no running infinity, clears both values, saves and refreshes the hearts
    /// display.
    /// </summary>
    public void CheckReliableInfinityHearts()
    {
        StorageController progress = StorageController.Instance;
        
        if (progress.Progress.InfEndTime > 0 && progress.Progress.InfLeftDuration > 0)
        {
            var endtime = DateTimeUtils.GetCurrentTime();
            var temp = endtime + progress.Progress.InfLeftDuration - progress.Progress.InfEndTime;
            if (temp > -2 && temp < progress.Progress.InfLeftDuration)
            {
                progress.Progress.InfLeftDuration -= temp;
                return;
            }
        }
        progress.Progress.InfLeftDuration = 0;
        progress.Progress.InfEndTime = 0;
        progress.SaveAll(false);
        UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
        {
            eventType = UIEventType.HeartsUpdated,
            NewValue = GetHearts()
        });
    }

    /// <summary>
    /// Sets hearts to 5 and extends infinity time by sec × coef seconds, e.g. sec 2 with coef 60
    /// adds 120. The clamp keeps the duration non-negative for negative input, and the end time is
    /// recomputed from now.
    /// </summary>
    public void AddHoursNotLoseHearts(int sec, int coef = Constants.SEC_IN_HOUR)
    {
        StorageController progress = StorageController.Instance;
        
        progress.Progress.Hearts = 5;
        
        progress.Progress.InfLeftDuration += sec * coef;
        progress.Progress.InfLeftDuration = Mathf.Clamp(progress.Progress.InfLeftDuration, 0, int.MaxValue);
        progress.Progress.InfEndTime = DateTimeUtils.GetCurrentTime() + progress.Progress.InfLeftDuration;
        progress.SaveAll(false);
        UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
        {
            eventType = UIEventType.HeartsUpdated,
            NewValue = GetHearts()
        });
    }

    public int GetWinningStreakValue()
    {
        return StorageController.Instance.Progress.WinningStreak;
    }

    public int GetLosingStreakValue()
    {
        var pg = StorageController.Instance.Progress;
        return pg.LosingStreak;
    }

    /// <summary>
    /// Compares against the configured maxHearts; UpdateHearts uses this check to stop recovering
    /// hearts.
    /// </summary>
    public bool IsHeartsLimitReached()
    {
         return StorageController.Instance.Progress.Hearts >= ResourceManager.GetGameSettings().maxHearts;
    }

    /// <summary>
    /// Seconds until the next heart; the value is negative once that moment has passed.
    /// </summary>
    public int GetHeartRecoveryTimeLeft()
    {
        return StorageController.Instance.Progress.NextHeartRecoveryTime - DateTimeUtils.GetCurrentTime();
    }

    public void OnChapterSwitch()
    {
        Locations.LoadLocationAssets();
    }

    public bool TryBuyBoosters(BoosterType boosterType, int amount, bool fromMatch3 = false)
    {
        return GameResources.TryBuyBoosters(boosterType, amount, fromMatch3);
    }

    public void AddBooster(BoosterType type, int amount)
    {
        GameResources.AddBooster(type, amount);
    }

    public bool UseBooster(BoosterType type)
    {
        return GameResources.UseBooster(type);
    }

    public int GetBoosterCount(BoosterType type)
    {
        return GameResources.GetBoosterCount(type);
    }

    public void ClearSelectedBoosters()
    {
        GameResources.ClearSelectedBoosters();
    }

    public void SelectBooster(BoosterType type)
    {
        GameResources.SelectBooster(type);
    }

    public void DeselectBooster(BoosterType type)
    {
        GameResources.DeselectBooster(type);
    }

    public bool IsBoosterSelected(BoosterType type)
    {
        return GameResources.IsBoosterSelected(type);
    }

    public bool IsBoosterLocked(BoosterType type)
    {
        return GameResources.IsBoosterLocked(type);
    }

    public bool IsAnyBoosterExists()
    {
        return GameResources.IsAnyBoosterExists();
    }

    /// <summary>
    /// A duplicate is removed, logged and re-added at the end, so each object appears once in the
    /// list.
    /// </summary>
    public void AddAnimationObject(AnimationObject animationObject)
    {
        if (_animationObjects.Contains(animationObject))
        {
            _animationObjects.Remove(animationObject);

            Debug.LogErrorFormat("This object already present in dictionary _animationObjects. ObjectName: {0}", animationObject.ObjectName);
        }

        _animationObjects.Add(animationObject);
    }

    private void RemoveAnimationObject(AnimationObject animationObject)
    {
        if (_animationObjects.Contains(animationObject))
        {
            _animationObjects.Remove(animationObject);
        }
    }

    /// <summary>
    /// Returns null for a null or empty name; otherwise it returns a new, possibly empty list of
    /// matching objects. Null entries are skipped.
    /// </summary>
    public List<AnimationObject> GetAnimationObjectByName(string objName)
    {
        if (string.IsNullOrEmpty(objName))
        {
            return null;
        }

        var dict = new List<AnimationObject>();

        foreach (var kvp in _animationObjects)
        {
            if (kvp != null)
            {
                if (kvp.ObjectName == objName)
                {
                    dict.Add(kvp);
                }
            }
        }

        return dict;
    }

    /// <summary>
    /// Instantiates the navigation points prefab only while no cached instance exists; the prefab
    /// is fetched on every call either way.
    /// </summary>
    public void LoadNavigationPointsToScene()
    {
        GameObject waypointsPref = ResourceManager.GetNavigationPoints();

        if (_cashedWaypoints == null)
        {
            _cashedWaypoints = Instantiate(waypointsPref, Vector3.zero, Quaternion.identity);
        }
    }


    /// <summary>
    /// Reports when hearts will be full: the next recovery time plus one interval for each further
    /// missing heart. With max 5, 2 hearts and an 1800 s interval, the first of the three missing
    /// hearts arrives at the next recovery time, so the result is next + 1800 × 2. Returns false
    /// and 0 when no recovery is pending.
    /// </summary>
    public bool IsWaitingForNextHeart(out int scheduledFillingTime)
    {
        if (!StorageController.Instance.Progress.WaitingForNextHeart)
        {
            scheduledFillingTime = 0;
            return false;
        }

        scheduledFillingTime = StorageController.Instance.Progress.NextHeartRecoveryTime;

        // calculate scheduledFillingTime
        scheduledFillingTime += ResourceManager.GetGameSettings().heartRecoveryTime *
                                (ResourceManager.GetGameSettings().maxHearts -
                                 StorageController.Instance.Progress.Hearts - 1);
        return true;
    }

    /// <summary>
    /// Progress bookkeeping runs only once progress is loaded.
    /// </summary>
    private void UpdateGame()
    {
        if(StorageController.Instance.Progress != null)
        {           
            UpdateHearts();
            UpdateSecondsInGame();
            UpdateRetention();
            UpdateSignInCount();
        }
    }

    private void UpdateTimedOffers()
    {
        if (SpecialOffers != null)
        {
            SpecialOffers.UpdateTimedOffers();
        }
    }

    private void UpdateTimedChallenges()
    {
        if (DailyChallenges != null)
        {
            DailyChallenges.UpdateTimedChallenges();
        }
    }


    private void UpdateGameEventsQueue()
    {
        GardenSceneGameEventsQueue.Update();
    }

    /// <summary>
    /// Heart recovery. While waiting, a next-recovery time more than maxRecoveryTime ahead is
    /// pulled in to now + maxRecoveryTime. Once that time has passed, one heart is added; if the
    /// limit is still not reached, the next time moves one interval ahead and the method recurses,
    /// so a long absence is caught up in one frame. With a 600 s interval and next 1300 s in the
    /// past, three hearts are granted and next ends 500 s ahead.
    /// </summary>
    private void UpdateHearts()
    {
        if (StorageController.Instance.Progress.WaitingForNextHeart)
        {
            int maxRecoveryTime = ResourceManager.GetGameSettings().maxHeartRecoveryTime;
            if (maxRecoveryTime > 0 && StorageController.Instance.Progress.NextHeartRecoveryTime -
                    DateTimeUtils.GetCurrentTime() > maxRecoveryTime)
            {
                StorageController.Instance.Progress.NextHeartRecoveryTime =
                    DateTimeUtils.GetCurrentTime() + maxRecoveryTime;
            }
            if (StorageController.Instance.Progress.NextHeartRecoveryTime < DateTimeUtils.GetCurrentTime())
            {
                AddHearts(1);
                if (!IsHeartsLimitReached())
                {
                    StorageController.Instance.Progress.NextHeartRecoveryTime +=
                        ResourceManager.GetGameSettings().heartRecoveryTime;
                    UpdateHearts();
                }
            }
            // Waiting ends once the limit is reached; when not waiting and below the limit, a new
            // interval starts from now.
            if (IsHeartsLimitReached())
            {
                StorageController.Instance.Progress.WaitingForNextHeart = false;
            }
        }
        else if (!IsHeartsLimitReached())
        {
            StorageController.Instance.Progress.WaitingForNextHeart = true;
            StorageController.Instance.Progress.NextHeartRecoveryTime =
                DateTimeUtils.GetCurrentTime() + ResourceManager.GetGameSettings().heartRecoveryTime;
        }
        // Infinity time drops by one second at most once per second of Time.time, and the hearts
        // display is refreshed in the frame the time reaches zero.
        if (!CanSubstractHeart())
        {
            if (_tempInfinityTimer + 1 < Time.time)
            {
                _tempInfinityTimer = Time.time;
                StorageController.Instance.Progress.InfLeftDuration -= 1;
            }
            if (CanSubstractHeart())
            {
                UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
                {
                    eventType = UIEventType.HeartsUpdated,
                    NewValue = GetHearts()
                });
            }
        }
    }

    /// <summary>
    /// Time.time of the last infinity countdown step.
    /// </summary>
    private float _tempInfinityTimer;

    /// <summary>
    /// Adds frame time to the saved play duration and reports each analytics milestone in the frame
    /// the total crosses it.
    /// </summary>
    private void UpdateSecondsInGame()
    {
        float prevPlayDuration = StorageController.Instance.Progress.PlayDuration;
        float playDuration = prevPlayDuration + Time.deltaTime;
        StorageController.Instance.Progress.PlayDuration = playDuration;

        if (CheckMilestonePlayTime(prevPlayDuration, playDuration, AnalyticsConstants.GS_TRACKING_TARGET_SECONDS_1) && AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackMilestoneSeconds(AnalyticsConstants.GS_TRACKING_TARGET_SECONDS_1);
        }
        if (CheckMilestonePlayTime(prevPlayDuration, playDuration, AnalyticsConstants.GS_TRACKING_TARGET_SECONDS_2) && AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackMilestoneSeconds(AnalyticsConstants.GS_TRACKING_TARGET_SECONDS_2);
        }
    }

    /// <summary>
    /// Tracks whole days since account creation. With Retention 0 and 216000 s elapsed, the total
    /// exceeds 86400, so Retention becomes 2 and is reported; the next report waits until more than
    /// 3 days have passed.
    /// </summary>
    private void UpdateRetention()
    {
        int timeInGame = DateTimeUtils.GetCurrentTime() - StorageController.Instance.Progress.CreateTime;
        if (timeInGame > (StorageController.Instance.Progress.Retention + 1) * OneDayInSeconds)
        {
            StorageController.Instance.Progress.Retention = timeInGame / OneDayInSeconds;

            if (AnalyticsController.HasInstance)
            {
                AnalyticsController.Instance.TrackRetention(StorageController.Instance.Progress.Retention);
            }
        }
    }

    /// <summary>
    /// Counts a sign-in when more than SESSION_BREAK_TIME has passed since the previous frame's
    /// stamp, and resets per-day values when the date changes; the stamp is then renewed. A zero
    /// previous stamp counts a sign-in but skips the day check.
    /// </summary>
    private void UpdateSignInCount()
    {
        int currentTime = DateTimeUtils.GetCurrentTime();
        int prevTime = StorageController.Instance.Progress.LastUpdateTime;

        //quarter of an hour  60 * 15 = 900
        if (currentTime > prevTime + AnalyticsConstants.SESSION_BREAK_TIME)
            StorageController.Instance.Progress.AddSignInCount();

        if (prevTime > 0)
        {
            DateTime currentDate = DateTimeUtils.UnixTimeToDateTime(currentTime).Date;
            DateTime prevUpdateDate = DateTimeUtils.UnixTimeToDateTime(prevTime).Date;
            if (currentDate > prevUpdateDate)
            {
                StorageController.Instance.Progress.ResetCurrentDayValues();
            }
        }

        StorageController.Instance.Progress.LastUpdateTime = currentTime;
    }

    /// <summary>
    /// True only in the frame the total crosses the milestone, e.g. 59.98 then 60.01 with a
    /// milestone of 60.
    /// </summary>
    private bool CheckMilestonePlayTime(float prevPlayTime, float currentPlayTime, int milestoneSeconds)
    {
        return prevPlayTime < milestoneSeconds && currentPlayTime >= milestoneSeconds;
    }

    /// <summary>
    /// Does nothing at zero hearts; unlike TrySubstractHeart, it ignores infinity time.
    /// </summary>
    public void RemoveOneHeart(string type = "")
    {
        if (StorageController.Instance.Progress.Hearts > 0)
        {
            StorageController.Instance.Progress.Hearts -= 1;
            
            if(ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogWarningFormat("Heart substracted (prev: {0}, current: {1}, type: {2})", GetHearts() + 1,
                GetHearts(), type);
            }            

            UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
            {
                eventType = UIEventType.HeartsUpdated,
                NewValue = GetHearts()
            });
        }
    }

    /// <summary>
    /// Asks for the gap up to maxHearts; AddHearts then caps the total at 5.
    /// </summary>
    public void RefillHearts()
    {
        int hearts = StorageController.Instance.Progress.Hearts;
        if (hearts < ResourceManager.GetGameSettings().maxHearts)
        {
            int refillValue = ResourceManager.GetGameSettings().maxHearts - hearts;
            AddHearts(refillValue);
        }
    }

    /// <summary>
    /// Caps the total at 5, e.g. 3 hearts plus 4 adds only 2. An amount below 1 after capping
    /// returns without saving or notifying; otherwise progress is saved and the UI, analytics and
    /// ads are updated.
    /// </summary>
    public void AddHearts(int addValue)
    {
        if (StorageController.Instance.Progress.Hearts + addValue > 5)
        {
            addValue = 5 - StorageController.Instance.Progress.Hearts;
        }
        if (addValue < 1)
        {
            return;
        }
        StorageController.Instance.Progress.Hearts += addValue;
        StorageController.Instance.SaveAll(false);            
        UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
        {
            eventType = UIEventType.HeartsUpdated,
            NewValue = GetHearts()
        });
        if(AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.UpdateUserInfo();
        }
        if(Ads != null)
        {
            Ads.UpdateAds();
        }
    }

    /// <summary>
    /// Grants boosterRewardAmount of the booster unlocked at the current default match-3 level, if
    /// there is one, and schedules its unlock FUE.
    /// </summary>
    public void AddBoostersReward()
    {
        BoosterType type;
        int level = Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();
        if (ResourceManager.GetGameSettings().IsNewBoosterUnlocked(level, out type))
        {
            AddBooster(type, ResourceManager.GetGameSettings().boosterRewardAmount);
            FUE.ScheduleFUE(FUE.GetUnlockBoosterFUEKey(type));
        }
    }

    /// <summary>
    /// Grants at most one return bonus for the time since the last session. The first rewardDays
    /// entry that the absence exceeds wins, so the order of the list decides the threshold: 8.5
    /// days with [14, 7, 3] picks 7.
    /// </summary>
    private void CheckForReturnBonus()
    {
        int currentTime = DateTimeUtils.GetCurrentTime() - StorageController.Instance.GetLastSessionTime(); ;
        TimeSpan span = new TimeSpan(0, 0, currentTime);
        double allDays = span.TotalDays;
        var rewardDays = ResourceManager.GetGameSettings().rewardDays;
        foreach (var item in rewardDays)
        {
            if (allDays > item)
            {
                AddReturnBonus(item);
                break;
            }
        }
    }

    /// <summary>
    /// Looks up the mail for the threshold and does nothing without it or without the game UI. The
    /// popup prefab is added to the game UI once; a highest-priority queue event then opens it, and
    /// the callback passed to OpenMailPopup claims the mail.
    /// </summary>
    private void AddReturnBonus(int rewardDay)
    {
        var mail = MailSystem.GetMailById($"MissingFor{rewardDay}Days");

        if (mail == null)
            return;

        if (!UIMainController.Instance.HasWindow(mail.PrefabName))
        {
            var mailPopupPrefab = Resources.Load<GameObject>("MailWindows/" + mail.PrefabName);

            var gameWindow =  UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow == null)
                return;

            gameWindow.AddChildPopupByPrefab(mailPopupPrefab.GetComponent<UIBaseWindow>(), false);
        }        
        GardenSceneGameEventsQueue.Enqueue(new ShowPopupGameEvent<UIBaseMailPopup>(mail.PrefabName,
        w => {
            w.OpenMailPopup(mail, (x) =>
            {
                MailSystem.ClaimMail(mail, true);
            } );
        },
            GameEventsPriority.Highest, string.Empty));
    }

    public ProgressData GetProgress()
    {
        return StorageController.Instance.Progress;
    }

    /// <summary>
    /// Fast-forwards only when the named quest exists and is not complete.
    /// </summary>
    public void GoToProgress(string questToGo, bool includeEventQuests)
    {
        Quest questToPass = QuestSystem.Instance.GetQuestByName(questToGo);
        if (questToPass != null && questToPass.Status != Quest.State.Complete)
        {
            PlayQuests(questToGo, includeEventQuests);
        }
    }

    /// <summary>
    /// Starts each incomplete quest up to and including questID in dictionary order, with debug
    /// logging off, then passes all action stages at once and saves. For event quests only packs
    /// containing questID are walked, and the break leaves only the inner loop. Debug mode and
    /// isQuestsPassImmediately are restored at the end.
    /// </summary>
    private void PlayQuests(string questID, bool isEventQuests)
    {
        bool debugMode = ResourceManager.GetGeneralSettings().DebugMode;
        ResourceManager.GetGeneralSettings().DebugMode = false;

        isQuestsPassImmediately = true;

        if (!isEventQuests)
        {
            foreach (Quest quest in QuestSystem.Instance.AllQuests.Values)
            {
                if (!quest.EventsQuest && quest.Status != Quest.State.Complete)
                {
                    quest.Start(true, false, false, false);
                }
                if (quest.Id.Equals(questID))
                {
                    break;
                }
            }
        }
        else
        {
            foreach (EventPack eventPack in QuestSystem.Instance.EventPacks.Values)
            {
                if (eventPack.EventPackQuests.ContainsKey(questID))
                {
                    foreach (Quest quest in eventPack.EventPackQuests.Values)
                    {
                        if (quest.EventsQuest && quest.Status != Quest.State.Complete)
                        {
                            quest.Start(true, false, false, false);
                        }
                        if (quest.Id.Equals(questID))
                        {
                            break;
                        }
                    }
                }
            }
        }

        ActionManager.Instance.PassAllStagesImmediately();

        ResourceManager.GetGeneralSettings().DebugMode = debugMode;
        isQuestsPassImmediately = false;
        StorageController.Instance.SaveAll(false);
    }

    /// <summary>
    /// Garden-only post-load work: it sets the match-3 type from the loader, tries the daily bonus,
    /// activates the event queue and starts challenges. Players ready for tournaments with added
    /// tournament points also get a lowest-priority animation event, which completes when the
    /// bottom UI elements finish animating.
    /// </summary>
    public void SceneLoadingFinished()
    {
        if(!isMatch3Mode)
        {
            UpdateGameStatus(LevelLoadController.Match3Type);
            DailyBonus.TryShowDailyBonusWindow();
            GardenSceneGameEventsQueue.IsActive = true;
            DailyChallenges.TryPlayStartChallengeAction();
            if (IsUserReadyForTournaments())
            {
                var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                if (gameWindow.GetAddedTPointsCount() > 0)
                {
                    GardenSceneGameEventsQueue.Enqueue(new MakeActionGameEvent(() =>
                    {
                        gameWindow.PlayTPointsAnim();
                    }, () => { return  gameWindow.IsBottomElementsAnimationEnd();}, GameEventsPriority.Lowest));
                }
            }
        }
    }

    /// <summary>
    /// Garden-only: refreshes the roulette icon and runs zero quests.
    /// </summary>
    public void SceneLoadingFinishedAnim()
    {
        if(!isMatch3Mode)
        {
            Roulette.NotifyIconUpdated();
            QuestSystem.Instance.TryRunZeroQuests();
        }
        
    }

    /// <summary>
    /// A NEXTDAY entry advances the chapter day before the quest's own completion handling. The
    /// broadcast to units, UI, shop, FUE and challenges runs even when parentQuest is null.
    /// </summary>
    public void QuestCompleted(Quest parentQuest)
    {
        if(parentQuest != null)
        {
            if(parentQuest.QuestsOnFinish.Any(x => "NEXTDAY".Equals(x)))
            {
                QuestSystem.Instance.GetCurrentChapter().NextDay();
            }
            parentQuest.OnQuestCompleted();
            if (parentQuest.Id == "L1D3Q8BirdSeeder")
            {
                AnimalsController.Instance.SpamAnimals(true);
            }
        }
        
        RaiseEvent(_questCompletedArgs);
        UIMainController.Instance.NotifyActiveWindows(_uiQuestCompletedArgs);
        if (MyShop != null) MyShop.UpdateStatus();

        if (FUE != null) FUE.ShowGardenSceneFUE();
        if (DailyChallenges != null) DailyChallenges.OnQuestCompleted(parentQuest);
    }


    /// <summary>
    /// Returns 1 when the settings list no levels. A stored level that is missing from the list or
    /// has no field data is logged and replaced by a random pick, which becomes the new stored
    /// level.
    /// </summary>
    private int GetRandomM3Level(M3TournamentSettings settings)
    {
        var globalLevels = settings.GetAllLevels().ToList();
        if (globalLevels == null || globalLevels.Count < 1)
        {
            return 1;
        }
        int level = StorageController.Instance.Progress.InfM3Level;
        if (level > 0)
        {
            if (!globalLevels.Contains(level) || LevelLoadController.Instance.GetFieldData(level) == null)
            {
                Debug.LogError("Match3 Level Field Data Is absent " + level);
            }
            else
            {
                // An uncompleted stored level is replayed. A completed one is taken out of the
                // candidates, unless it is the only one, so it is not drawn again right away.
                if (!StorageController.Instance.Progress.InfM3LevelCompleted)
                    return level;

                StorageController.Instance.Progress.InfM3LevelCompleted = false;
                if (globalLevels.Count > 1)
                    globalLevels.Remove(level);
            }
        }

        var index = UnityEngine.Random.Range(0, globalLevels.Count);
        StorageController.Instance.Progress.InfM3Level = globalLevels[index];
        return globalLevels[index];
    }

    public int GetRandomM3Level()
    {
        M3TournamentSettings settings = AssetBundlesLoader.Instance.GetBundleAssetByName<M3TournamentSettings>("settings", "M3TournamentsLevels", true);

        if (settings == null)
            return 1;

        return GetRandomM3Level(settings);
    }

    /// <summary>
    /// Re-reads the current match-3 type on each access; the field only holds the last value read.
    /// </summary>
    public IMatch3Manager CurrentMatch3Getter
    {
        get
        {
            _CurrentMatch3 = Match3ManagerGetter.GetCurrentMatch3Type();
            return _CurrentMatch3;
        }
    }

    /// <summary>
    /// Casts the serialized asset on first use; a failed cast leaves the field null and is retried
    /// on the next access.
    /// </summary>
    public ITypeManager Match3ManagerGetter
    {
        get
        {
            if (_Match3Manager == null)
            {
                _Match3Manager = Match3Manager as ITypeManager;
            }
            return _Match3Manager;
        }
    }

    /// <summary>
    /// Same lazy cast, applied to the cross-currency manager asset.
    /// </summary>
    public ICrossCurrencyManager CurrencyGetter
    {
        get
        {
            if (_CrossCurrencyManager == null)
            {
                _CrossCurrencyManager = CrossCurrencyManager as ICrossCurrencyManager;
            }
            return _CrossCurrencyManager;
        }
    }
}
