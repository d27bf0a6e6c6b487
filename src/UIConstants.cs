/// <summary>
/// Central table of string names for windows, dialogs and popups, plus UI notification keys and one
/// pixel scale. Code passes these names to IDialogManager and UIMainController to open or find UI,
/// and to notifiers as keys and parent keys, so each value has to agree with the name it is looked
/// up under. Because they are const, the values are copied into calling code at compile time, so
/// changing one means rebuilding any assembly that uses it.
/// </summary>
public class UIConstants {
    /// <summary>
    /// UIImageWithAnchor divides this by a sprite's pixelsPerUnit to get its position scale: a
    /// sprite at 50 pixels per unit gives 100/50 = 2, and one at 100 gives 1.
    /// </summary>
    public const int REFERENCE_PIXELS_PER_UNIT = 100;

    /// <summary>
    /// When the level window closes, WINDOW_GAME_UI is checked with HasWindow before GetWindow, so
    /// a missing game UI is skipped rather than fetched.
    /// </summary>
    public const string WINDOW_UI_ROOT = "UIRoot";
    public const string WINDOW_SCENE_LOADING_SCREEN = "SceneLoadingScreen";
    public const string WINDOW_BUNDLES_LOADING_SCREEN = "BundlesLoadingScreen";
    public const string WINDOW_START_SCREEN = "StartScreen";
    /// <summary>
    /// Opened through IDialogManager.Open, with the scheduled booster name as its only argument.
    /// </summary>
    public const string DIALOG_GAME_FUE = "GameFUEDialog";
    public const string DIALOG_GAME_INFO = "GameInfoDialog";
    public const string DIALOG_QUIT_GAME = "QuitGameDialog";
    public const string HUD_CONTROLLER = "HUDController";
    public const string WINDOW_GAME_UI = "GameUI";
    public const string WINDOW_MATCH3_GAME_UI = "Match3Window";
    public const string WINDOW_MATCH3_ROOT = "Match3PopupsRoot";

    public const string DIALOG_CONFIRM_BY_KEYS = "ConfirmUnlockQuestByKeysDialog";
    public const string WINDOW_MAIN_MENU_PANEL = "MainMenuPanel";
    public const string DIALOG_UNLOCK_CONDITION = "UnlockConditionHintDialog";

    /// <summary>
    /// Fetched with GetStaticDialog and closed, if it is open, before a match-3 level starts.
    /// </summary>
    public const string DIALOG_JOURNAL = "JournalDialog";
    public const string WINDOW_WARDROBE = "WardrobeDialog";
    public const string WINDOW_MAGICBOX = "MagicBox";
    public const string WINDOW_STARTMATCH3 = "Match3StartWindow";
    public const string DIALOG_CHARACTER_DIALOGUE = "CharacterDialog";
    public const string DIALOG_CUSTOMIZE_BUILDING = "CustomizeBuildingDialog";
    public const string DIALOG_PREVIEW_PURCHASE = "PreviewDialog";
    public const string DIALOG_FULLSCREEN_EFFECT = "FullscreenEffectDialog";

    /// <summary>
    /// Passing true to Obsolete turns any use of this constant into a compile error, not a warning;
    /// the value remains but can no longer be referenced.
    /// </summary>
    [System.Obsolete("Use WINDOW_TASK_FOR_LEVEL_ADVANCED instead", true)]
    public const string WINDOW_TASK_FOR_LEVEL = "TasksForLevel";

    /// <summary>
    /// The two advanced names hold different strings: the dialog is Match3LevelDialog, and the
    /// window named as the replacement for the obsolete constants is UIMatch3LevelWindow.
    /// </summary>
    public const string DIALOG_TASK_FOR_LEVEL_ADVANCED = "Match3LevelDialog";
    public const string WINDOW_TASK_FOR_LEVEL_ADVANCED = "UIMatch3LevelWindow";

    public const string DIALOG_TASK_PANEL = "TaskPanelDialog";
    public const string DIALOG_COMPLETE_LEVEL = "CompleteLevelDialog";
    public const string DIALOG_NOT_ENOUGH_KEYS = "NotEnoughKeysDialog";

    /// <summary>
    /// Out-of-moves, time-up and try-again have parallel names further down for sequence levels,
    /// such as WINDOW_OUT_OF_MOVES_SEQ_LEVEL, so renaming one set leaves the other unchanged.
    /// </summary>
    public const string DIALOG_OUT_OF_MOVES = "OutOfMovesDialog";
    public const string DIALOG_LIZARD_RUN_AWAY = "LizardRunAwayDialog";

    public const string WINDOW_TIME_UP = "TimeUp";
    public const string DIALOG_QUIT_MATCH3 = "QuitMatch3Dialog";
    public const string DIALOG_TRY_LEVEL_AGAIN = "TryLevelAgainDialog";
    public const string DIALOG_BUY_BOOSTER = "BuyBoosterDialog";
    public const string DIALOG_BOOSTER_INFO = "BoosterInfoDialog";
    public const string DIALOG_SETTINGS = "SettingsDialog";
    public const string DIALOG_BOOSTER_UNLOCKED = "BoosterUnlockedDialog";
    public const string DIALOG_FACEBOOK_BACKGROUND = "FacebookBackgroundDialog";
    public const string DIALOG_WAIT_BACKGROUND = "WaitBackgroundDialog";
    public const string WINDOW_PET_REWARD = "PetRewardPopup";
    public const string DIALOG_CONFIRM_PURCHASE = "ConfirmPurchaseDialog";
    public const string DIALOG_SKIN_CUSTOMIZE = "SkinCustomizeDialog";
    public const string DIALOG_DAILY_BONUS = "DailyBonusDialog";

    /// <summary>
    /// Any use of this one is also a compile error, and it points to the same replacement as
    /// WINDOW_TASK_FOR_LEVEL.
    /// </summary>
    [System.Obsolete("Use WINDOW_TASK_FOR_LEVEL_ADVANCED instead", true)]
    public const string WINDOW_TASK_FOR_SEQ_LEVEL = "SeqLevelTasks";

    public const string WINDOW_COMPLETE_SEQUENCE = "SequenceComplete";
    public const string WINDOW_COMPLETE_SEQ_LEVEL = "SeqLevelComplete";
    public const string DIALOG_TOURNAMENT_RATING = "TournamentRatingDialog";
    public const string WINDOW_OUT_OF_MOVES_SEQ_LEVEL = "SeqLevelOutOfMoves";
    public const string WINDOW_TIME_UP_SEQ_LEVEL = "SeqLevelTimeUp";
    public const string WINDOW_TRY_SEQUENCE_AGAIN = "TrySequenceAgain";
    public const string POPUP_DEFAULT = "DefaultPopup";
    public const string DIALOG_BANK_INFO = "BankInfoDialog";
    public const string POPUP_BANK = "BankPopup";
    public const string DIALOG_USER_INPUT = "UserInputDialog";
    public const string DIALOG_LIVES = "LivesDialog";
    public const string DIALOG_MORE_LIVES = "MoreLivesDialog";
    public const string DIALOG_ASK_SEND_LIVES = "AskSendLifesDialog";
    public const string DIALOG_INVITE = "InviteDialog";
    public const string DIALOG_FB_LOGIN = "FacebookSignInDialog";
    public const string DIALOG_LIVES_INBOX = "LivesInboxDialog";
    public const string DIALOG_LIVES_FULL = "LivesFullDialog";
    public const string POPUP_RECEIVE_KEYS = "ReceiveKeys";
    public const string DIALOG_LOST_CONNECTION = "LostConnectionDialog";
    public const string DIALOG_SUCCESS = "SuccessDialog";
    public const string POPUP_CHANGE_SKIN = "ChangeSkin";
    public const string DIALOG_COPY_FB_ID = "FBCopyIdDialog";
    public const string POPUP_FUE = "FUE";
    public const string DIALOG_SAVES_RESOLVER = "SavesResolverDialog";
    public const string DIALOG_MATCH3_ALICE = "Match3AliceDialog";
    public const string DIALOG_RATE_US = "RateUsDialog";
    public const string DIALOG_FOLLOW_US = "FollowUsDialog";
    public const string DIALOG_RECOMMENDED_UPDATED = "RecommendedUpdateDialog";
    public const string DIALOG_FORCED_UPDATED = "ForcedUpdateDialog";
    public const string DIALOG_INVITE_FRIENDS = "InviteFriendsDialog";
    public const string POPUP_FRENDIES = "Frendies";
    public const string DIALOG_THANKS_FOR_PURCHASE = "ThankForPurchaseDialog";
    public const string POPUP_DAILY_CHALLENGES = "DailyChallengesPopup";
    public const string POPUP_CHALLENGE_PROGRESS = "ChallengeProgressPopup";
    public const string POPUP_CHALLENGE_REWARD = "ChallengeRewardPopup";
    public const string DIALOG_REWARDED_VIDEO = "RewardedVideoDialog";
    public const string POPUP_FB_LOGIN_REQUIRED = "FBLoginRequired";

    /// <summary>
    /// Nothing enforces unique values, and the compiler accepts two constants with the same string,
    /// as with the two "MagicBox" entries below.
    /// </summary>
    public const string DIALOG_RESOLVE_CONFIRMATION = "ResolveConfirmationDialog";
    public const string DIALOG_REWARD_RECEIVED = "RewardReceivedDialog";
    public const string DIALOG_GAME_UPDATED = "GameUpdatedDialog";
    public const string POPUP_MATCH3_FUE = "Match3FUEDialog";
    public const string DIALOG_INFORMATION = "InformationDialog";
    public const string DIALOG_SHARE_MOTIVATION = "ShareMotivationDialog";
    public const string POPUP_FINISH_TOURNAMENT = "FinishTournamentPopUp";
    public const string POPUP_TOURNAMENT_INFO = "TournamentInfoPopUp";
    public const string DIALOG_LEVEL_FEEDBACK = "LevelFeedbackDialog";
    public const string DIALOG_ASK_FOR_PUSHES = "AskForPushesDialog";
    public const string DIALOG_TOURNAMENT_FUE = "TournamentFUEDialog";
    public const string POPUP_TOURNAMENT_REWARD = "TournamentReward";
    public const string DIALOG_TOURNAMENT_START_1 = "TournamentStart1Dialog";
    public const string DIALOG_TOURNAMENT_START_2 = "TournamentStart2Dialog";
    public const string DIALOG_TOURNAMENT_NOT_AVAILABLE = "TournamentNotAvailableDialog";
    public const string DIALOG_PURCHASE_ANIMATION = "ReceivePurchaseAnimationDialog";

    public const string DIALOG_INVITATION_DIALOG = "InvitationDialog";

    public const string POPUP_ROULETTE = "Roulette";
    public const string DIALOG_ROULETTE_REWARD = "RouletteRewardDialog";
    public const string DIALOG_PN_REWARD = "PNRewardDialog";
    public const string DIALOG_TOURNAMENT_RESULT = "TournamentResultDialog";
    public const string DIALOG_TOURNAMENT_FUE_RESULT = "FUETournamentResultDialog";
    public const string DIALOG_WAITING = "WaitingDialog";

    public const string POPUP_CRAFTED_BOSTERS = "CraftedBoosters";
    public const string DIALOG_MATCH3_FUE_ANIMATION = "Match3FUEAnimationDialog";

    public const string DIALOG_DETAIL_REWARD = "DetailRewardDialog";
    public const string DIALOG_DETAIL_REWARD_FOR_EVENT = "DetailRewardDialogForEvent";
    public const string DIALOG_QUEST_REWARD = "QuestRewardDialog";

    /// <summary>
    /// UINotificationLoader gives Quests, StoryPhotos, HistoricalPhotos, Friends and Shop the
    /// Journal key as their parent, and gives Wardrobe the MagicBox key; there Journal and MagicBox
    /// appear only as parents.
    /// </summary>
    public const string UI_NOTIFICATION_KEY_JOURNAL = "Journal";
    public const string UI_NOTIFICATION_KEY_QUESTS = "Quests";
    public const string UI_NOTIFICATION_KEY_STORY_PHOTOS = "StoryPhotos";
    public const string UI_NOTIFICATION_KEY_HISTORICAL_PHOTOS = "HistoricalPhotos";
    public const string UI_NOTIFICATION_KEY_FRIENDS = "Friends";
    public const string UI_NOTIFICATION_KEY_SHOP = "Shop";
    /// <summary>
    /// Holds the same string as WINDOW_MAGICBOX. They are separate constants, so editing one leaves
    /// the other unchanged, while code comparing the two strings sees them as equal.
    /// </summary>
    public const string UI_NOTIFICATION_KEY_MAGIC_BOX = "MagicBox";
    public const string UI_NOTIFICATION_KEY_WARDROBE = "Wardrobe";
    /// <summary>
    /// Pets and SuperGarden get no notifier in UINotificationLoader's list, so with that loader no
    /// notifier carries these keys.
    /// </summary>
    public const string UI_NOTIFICATION_KEY_PETS = "Pets";
    public const string UI_NOTIFICATION_KEY_SUPER_GARDEN = "SuperGarden";

    public const string UI_NO_MAIN_QUESTS = "NoQuestsAvailable";
    public const string UI_SIDE_QUEST_AVAILABLE = "SideQuestsAvailable";
    public const string UI_FRENDIES_QUEST_AVAILABLE = "FrendiesQuestsAvailable";
    public const string DIALOG_INVITE_LINK_COPIED = "SimplePopupInviteLinkCopiedDialog";

    /// <summary>
    /// The prefix does not predict the suffix of the value: POPUP_PIGGY_BANK holds
    /// "PiggyBankDialog", while POPUP_PIGGY_BANK_HELPER holds "PiggyBankHelperPopup".
    /// </summary>
    public const string POPUP_PIGGY_BANK = "PiggyBankDialog";
    public const string POPUP_PIGGY_BANK_HELPER = "PiggyBankHelperPopup";
    public const string POPUP_PIGGY_BANK_CONFIRM = "PiggyBankConfirmDialog";
    public const string POPUP_PIGGY_BANK_POINT = "PiggyBankPointDialog";

    /// <summary>
    /// Removing a constant breaks the build only where code references it by name, not where the
    /// same string is written out directly.
    /// </summary>
    public const string DIALOG_LABRADOR_VALENTINESDAY_MAIN = "LabradorMainDialogValentinesDay";
}
