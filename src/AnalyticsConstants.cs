/*
 * Defines the fixed string keys, string values and numeric settings used when logging analytics
 * events, plus two small lookups. Almost every member is a C# const, so the compiler copies each
 * value into every place that uses it; a changed value only reaches other assemblies after they
 * are rebuilt. Values containing {0} or {1} are composite-format patterns meant for string.Format,
 * and several differently named constants hold exactly the same text. The only logic is
 * GetStatsMissingColorBlock, which turns a level from 1 to 4 into a weight through a private
 * array, and GetPlatformType, which returns a fixed string.
 */
using System;


/// <summary>
/// Static, so it cannot be instantiated and every member is reached through the type name. Because
/// the members are const, they can also be used where C# needs a compile-time constant, such as
/// case labels and attribute arguments.
/// </summary>
public static class AnalyticsConstants
{

    #region Constants

    /// <summary>
    /// Has the same text as DTD_VALUE_NONE, so any comparison by value treats the two names as one.
    /// </summary>
    public const string PARAM_NONE = "none";
    /// <summary>
    /// Every value in this block starts with "af_" and is lower snake_case. Any consumer that
    /// matches on the exact text would treat a new key without the prefix as a different name.
    /// </summary>
    public const string AF_LEVEL_ACHIEVED = "af_level_achieved";
    public const string AF_LEVEL = "af_level";
    public const string AF_PURCHASE = "af_purchase";
    public const string AF_REVENUE = "af_revenue";
    public const string AF_CONTENT_ID = "af_content_id";
    public const string AF_CURRENCY = "af_currency";
    public const string AF_QUANTITY = "af_quantity";
    public const string AF_VALIDATED = "af_validated";
    public const string AF_RECEIPT_ID = "af_receipt_id";
    public const string AF_ORDER_ID = "af_order_id";

    /// <summary>
    /// A single float of 3.0. It is declared apart from the STATS_MISSING group below, but its
    /// value falls in the same range.
    /// </summary>
    public const float STATS_NEAR_WIN_MAX_COEF = 3.0f;

    /// <summary>
    /// Float weights from 0.3 up to 3, with five of the eight set to 1f. The colour-block weights
    /// behind GetStatsMissingColorBlock use the same 1 to 3 range.
    /// </summary>
    public const float STATS_MISSING_FRUIT_COEF = 0.3f;
    public const float STATS_MISSING_NUT_COEF = 1f;
    public const float STATS_MISSING_PHOTO_COEF = 0.5f;
    public const float STATS_MISSING_GROUND_COINS_COEF = 1f;
    public const float STATS_MISSING_HONEY_COEF = 1f;
    public const float STATS_MISSING_LIZARD_COEF = 1f;
    public const float STATS_MISSING_JAM_COEF = 3f;
    public const float STATS_MISSING_LADYBUG_COEF = 1f;

    /// <summary>
    /// Needs one format argument, so string.Format(MECHANIC_ID_GOAL, 2) gives "goal_2". The text is
    /// the same as DTD_PARAM_GOAL_FORMAT, so goal ids and goal parameter keys built from the same
    /// number come out identical.
    /// </summary>
    public const string MECHANIC_ID_GOAL = "goal_{0}";
    /// <summary>
    /// Except for the two "_{0}" patterns, the mechanic ids are plain literals with no
    /// placeholders. Most single-word ids are lower case and compound ones are camelCase, such as
    /// fruitBox and easterGrass.
    /// </summary>
    public const string MECHANIC_ID_BUNNY = "bunny";
    public const string MECHANIC_ID_BLOCKS = "blocks";
    public const string MECHANIC_ID_JAM = "jam";
    public const string MECHANIC_ID_VIAL = "vial";
    public const string MECHANIC_ID_ICE = "ice";
    public const string MECHANIC_ID_NUTS = "nuts";
    public const string MECHANIC_ID_ROPE = "rope";
    /// <summary>
    /// Also takes one argument, for example string.Format(MECHANIC_ID_STAR_GOAL, 1) gives "star_1".
    /// </summary>
    public const string MECHANIC_ID_STAR_GOAL = "star_{0}";
    public const string MECHANIC_ID_TRANSPORTER = "transporter";
    public const string MECHANIC_ID_FRUIT_BOX = "fruitBox";
    public const string MECHANIC_ID_WALL = "wall";
    public const string MECHANIC_ID_ADD_MOVE = "addMove";
    public const string MECHANIC_ID_PORTALS = "portals";
    public const string MECHANIC_ID_EARTH = "earth";
    public const string MECHANIC_ID_STONE = "stone";
    public const string MECHANIC_ID_EASTERGRASS = "easterGrass";
    public const string MECHANIC_ID_YOGURT = "yogurt";
    public const string MECHANIC_ID_LADY_BUG = "ladyBug";
    public const string MECHANIC_ID_LIZARD = "lizard";
    public const string MECHANIC_ID_TURTLE = "turtle";
    public const string MECHANIC_ID_TOOLBOX = "toolbox";
    public const string MECHANIC_ID_SNAIL = "snail";
    public const string MECHANIC_ID_COLOR_BOX = "colorBox";
    public const string MECHANIC_ID_TURTLE_GOAL = "turtleGoal";
    public const string MECHANIC_ID_SNAIL_GOAL = "snailGoal";
    public const string MECHANIC_ID_SOIL = "soil";
    public const string MECHANIC_ID_BOMB = "bomb";
    public const string MECHANIC_ID_WATER = "water";
    /// <summary>
    /// "animal" also appears as DTD_SUB_CATEGORY, DTD_VALUE_CATEGORY_PETS and the prefix of several
    /// "animal_{0}" patterns, so a search by value finds all of them.
    /// </summary>
    public const string MECHANIC_ID_ANIMAL = "animal";
    public const string MECHANIC_ID_UMBRELLA = "umbrella";
    public const string MECHANIC_ID_CELLPHONE = "cellphone";
    public const string MECHANIC_ID_CRAIGSCHEST = "craigsChest";
    public const string MECHANIC_ID_BUTTERFLY = "butterfly";
    public const string MECHANIC_ID_ALARMCLOCK = "alarmClock";
    public const string MECHANIC_ID_POPCORN = "popcorn";
    public const string MECHANIC_ID_TOASTER = "toaster";
    public const string MECHANIC_ID_COFFEE_TRAY = "coffeeTray";
    public const string MECHANIC_ID_BOAT = "boat";
    public const string MECHANIC_ID_CANDLE = "candle";
    public const string MECHANIC_ID_MOSS = "moss";

    /// <summary>
    /// The compiler folds 60 * 5 to 300 seconds; the next constant folds to 600, twice this one.
    /// </summary>
    public const int GS_TRACKING_TARGET_SECONDS_1 = 60 * 5;
    public const int GS_TRACKING_TARGET_SECONDS_2 = 60 * 10;

    /// <summary>
    /// Folds to 900 at compile time, which is 1.5 times GS_TRACKING_TARGET_SECONDS_2.
    /// </summary>
    public const int SESSION_BREAK_TIME = 15 * 60; // seconds

    /// <summary>
    /// An int of 3; it is declared with DTD_GOAL_YOGURT_ID and DTD_CHEST_MAX_REWARDS as the only
    /// int settings in the DTD area before the tutorial step numbers.
    /// </summary>
    public const int DTD_GOALS_MAX_COUNT = 3;

    public const int DTD_GOAL_YOGURT_ID = 16;

    /// <summary>
    /// An int of 6, twice DTD_GOALS_MAX_COUNT.
    /// </summary>
    public const int DTD_CHEST_MAX_REWARDS = 6;

    #region DTD Constants

    /// <summary>
    /// "match3" is also DTD_CATEGORY_MATCH3 and SOURCE_TYPE_ID_MATCH3, so the three names give the
    /// same text wherever they are logged.
    /// </summary>
    public const string DTD_TUTOR_BRANCH_MATCH3 = "match3";
    public const string DTD_TUTOR_BRANCH_DEV_TO_DEV = "devtodev";

    /// <summary>
    /// Eight event names in two parallel sets of four: Sync and Mismatch, each split by lower or
    /// higher and by level or coins. Unlike most names later in the class, these are written as
    /// readable phrases with spaces. The DTD_VALUE_UNSYNC_* values give the matching one-word
    /// lower, higher and equal labels.
    /// </summary>
    public const string DTD_EVENT_SYNC_LOWER_LVL_SELECTED = "Sync lower level selected";
    public const string DTD_EVENT_SYNC_HIGHER_LVL_SELECTED = "Sync higher level selected";
    public const string DTD_EVENT_SYNC_LOWER_COINS_SELECTED = "Sync lower coins selected";
    public const string DTD_EVENT_SYNC_HIGHER_COINS_SELECTED = "Sync higher coins selected";

    public const string DTD_EVENT_MISMATCH_LOWER_LVL_SELECTED = "Mismatch lower level selected";
    public const string DTD_EVENT_MISMATCH_HIGHER_LVL_SELECTED = "Mismatch higher level selected";
    public const string DTD_EVENT_MISMATCH_LOWER_COINS_SELECTED = "Mismatch lower coins selected";
    public const string DTD_EVENT_MISMATCH_HIGHER_COINS_SELECTED = "Mismatch higher coins selected";

    /// <summary>
    /// These names also contain spaces, so code that splits or trims on whitespace would change
    /// them.
    /// </summary>
    public const string DTD_EVENT_GOLD_BALANCE = "Gold Balance";
    public const string DTD_EVENT_GOLD_SPENT = "Gold Spent";

    public const string DTD_EVENT_VIDEO_ENGAGED_USERS = "Video Engaged Users";

    /// <summary>
    /// From here on, event names are mostly written as joined PascalCase words with no spaces.
    /// </summary>
    public const string DTD_EVENT_INVITE_FRIENDS_SENT = "InviteFriendsSent";
    public const string DTD_EVENT_ACCOUNT_ENTERED = "AccountEntered";

    /// <summary>
    /// Four quest event names: the first two are spaced phrases and the last two are joined words,
    /// so each must be copied exactly rather than rebuilt from a pattern.
    /// </summary>
    public const string DTD_EVENT_QUEST_STARTED = "Play Quest";
    public const string DTD_EVENT_QUEST_STARTEDFORCOINS = "Play Quest For Coins";
    public const string DTD_EVENT_QUEST_STARTED_FOR_FRENDIES = "PlayQuestForFrendies";
    public const string DTD_EVENT_QUEST_COMPLETED = "Complete Quest";

    public const string DTD_EVENT_BUILDING_CUSTOMIZED = "BuildingCustomized";

    /// <summary>
    /// Start and complete events come in pairs, one pair for the "Cont" variant and one for the
    /// "Row" variant. Adding a variant keeps the two halves distinct only if both names change.
    /// </summary>
    public const string DTD_EVENT_START_CHALLENGE_CONTINUES = "StartChallengeCont";
    public const string DTD_EVENT_COMPLETE_CHALLENGE_CONTINUES = "CompleteChallengeCont";

    public const string DTD_EVENT_START_CHALLENGE_IN_A_ROW = "StartChallengeRow";
    public const string DTD_EVENT_COMPLETE_CHALLENGE_IN_A_ROW = "CompleteChallengeRow";

    /// <summary>
    /// Normal and challenge completion each have a plain name and an "Engagement" name, and the
    /// step counts below follow the same split.
    /// </summary>
    public const string DTD_EVENT_COMPLETE_NORMAL_LEVEL = "CompleteNormalLevel";
    public const string DTD_EVENT_COMPLETE_CHALLENGE_LEVEL = "CompleteChallengeLevel";
    public const string DTD_EVENT_COMPLETE_NORMAL_LEVEL_ENGAGEMENT = "CompleteNormalLevelEngagement";
    public const string DTD_EVENT_COMPLETE_CHALLENGE_LEVEL_ENGAGEMENT = "CompleteChallengeLevelEngagement";

    public const string DTD_EVENT_COMPLETE_LEVEL_STEPS = "CompleteLevelSteps";
    public const string DTD_EVENT_COMPLETE_CHALLENGE_LEVEL_STEPS = "CompleteChallengeLevelSteps";

    /// <summary>
    /// The attempts events use two name families. The "level_attempts3" family has a main name and
    /// five names that add a suffix to the same stem, so a new member should keep that stem.
    /// </summary>
    public const string DTD_EVENT_LEVEL_ATTEMPTS = "level_attempts2";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_MAIN = "level_attempts3";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_GOAL = "level_attempts3_goal";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_BOOSTER_USE = "level_attempts3_booster_use";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_BOOSTER_ADD = "level_attempts3_booster_add";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_PURCHASES = "level_attempts3_purchases";
    public const string DTD_EVENT_LEVEL_ATTEMPTS_SHORT_ADDITION = "level_attempts3_addition";

    public const string DTD_EVENT_LEVEL_SETUP = "level_setup";

    /// <summary>
    /// The before-level and on-level booster purchase events match the BoostsBeforeLevel and
    /// BoostsOnLevel parameter keys further down.
    /// </summary>
    public const string DTD_EVENT_BUY_BOOSTER_BEFORE_LEVEL = "BuyBoostBeforeLevel";
    public const string DTD_EVENT_BUY_BOOSTER_ON_LEVEL = "BuyBoostOnLevel";

    public const string DTD_EVENT_LOCATION_UNLOCKED = "LocationUnlocked";
    public const string DTD_EVENT_DAY_FINISHED = "DayFinished";

    public const string DTD_EVENT_LOCATION_RESTORED = "LocationRestored";

    public const string DTD_EVENT_MY_SHOP_OPENED = "MyShopOpened";
    public const string DTD_EVENT_MY_SHOP_PURCHASED = "MyShopPurchased";

    public const string DTD_EVENT_SHARE_MADE = "ShareMade";

    /// <summary>
    /// The event names say chests, not roulette, so search by value and by constant name separately
    /// when tracing these events.
    /// </summary>
    public const string DTD_EVENT_OPEN_ROULETTE_WINDOW = "OpenChestsPopup";
    public const string DTD_EVENT_PLAY_ROULETTE = "PlayChests";

    /// <summary>
    /// Four ad sources, each with an opened name here and a closed name in the next block. Adding a
    /// source means adding both names.
    /// </summary>
    public const string DTD_EVENT_AD_FOR_COINS_OPENED = "AdForCoinsOpened";
    public const string DTD_EVENT_AD_FOR_LIVES_OPENED = "AdForLivesOpened";
    public const string DTD_EVENT_AD_FOR_LOST_LIVE_OPENED = "AdForLostLiveOpened";
    public const string DTD_EVENT_AD_FROM_JOURNAL_OPENED = "AdFromJournalOpened";

    public const string DTD_EVENT_AD_FOR_COINS_CLOSED = "AdForCoinsClosed";
    public const string DTD_EVENT_AD_FOR_LIVES_CLOSED = "AdForLivesClosed";
    public const string DTD_EVENT_AD_FOR_LOST_LIVE_CLOSED = "AdForLostLiveClosed";
    public const string DTD_EVENT_AD_FROM_JOURNAL_CLOSED = "AdFromJournalClosed";

    public const string DTD_EVENT_FRENDIES_FOR_FRIENDS_RECEIVED = "FrendiesForFriendsReceived";    

    /// <summary>
    /// "coins_spent" is also the text of DTD_PARAM_COINS_SPENT_LOWERCASE, and the next line shares
    /// "coins_received" with DTD_PARAM_COINS_RECEIVED. An event name and a parameter key with equal
    /// text cannot be told apart by value.
    /// </summary>
    public const string DTD_EVENT_COINS_SPENT = "coins_spent";
    public const string DTD_EVENT_COINS_RECEIVED = "coins_received";

    public const string DTD_EVENT_TUTORIAL_SEQUENCE = "tutor_seq";
    public const string DTD_EVENT_MATCH3_FUE = "Match3FUE";

    public const string DTD_EVENT_DAILY_BONUS_RECEIVED = "DailyBonusReceived";

    public const string DTD_EVENT_PUSH_RECEIVED = "PushReceived";
    public const string DTD_EVENT_PUSHES_ENABLED = "PushesEnabled";

    public const string DTD_EVENT_RATE_US = "rate_app";

    public const string DTD_EVENT_MEMORY_WARNING_RECEIVED = "MemoryWarningReceived";

    public const string DTD_EVENT_LEVEL_FEEDBACK = "LevelFeedback";

    public const string DTD_EVENT_BUY_IAP = "BuyIAP";

    /// <summary>
    /// The tournament events use lower snake_case names with a shared "tournament_" prefix. Their
    /// parameter keys, further down, mostly take one format argument.
    /// </summary>
    public const string DTD_EVENT_TOURNAMENT_RESULTS = "tournament_results";
    public const string DTD_EVENT_TOURNAMENT_SCORE = "tournament_score";
    public const string DTD_EVENT_TOURNAMENT_SCREEN = "tournament_screen";
    public const string DTD_EVENT_TOURNAMENT_CLICK_ON = "tournament_clickon";
    public const string DTD_EVENT_TOURNAMENT_TUTOR_SEQUENCE = "tournament_tutor_seq";

    public const string DTD_EVENT_ACHIEVEMENTS_UNLOCKED = "AchievementsUnlocked";

    public const string DTD_EVENT_LOCATION = "location";

    /// <summary>
    /// From here to the end of the block the event names are short lower snake_case words.
    /// </summary>
    public const string DTD_EVENT_CONNECT_TO_FACEBOOK = "fb_connect";
    public const string DTD_EVENT_DISCONNECT_FROM_FACEBOOK = "fb_disconnect";
    public const string DTD_EVENT_AD = "ad";
    public const string DTD_EVENT_SHOP = "shop";
    /// <summary>
    /// "friendies" is also DTD_PARAM_FRIENDIES, DTD_VALUE_QUEST_TYPE_FRIENDIES and
    /// DTD_VALUE_REWARD_ID_FRIENDIES.
    /// </summary>
    public const string DTD_EVENT_FRIENDIES = "friendies";
    public const string DTD_EVENT_INVITATION_FFIENDIES = "InvitationFriends";
    public const string DTD_EVENT_INVITATION_ACTION = "InvitationAction";
    public const string DTD_EVENT_SHARE = "share";
    public const string DTD_EVENT_INVITE = "invite";
    public const string DTD_EVENT_UNSYNC = "unsync";
    public const string DTD_EVENT_ASK_LIVES = "ask_lives";
    public const string DTD_EVENT_SEND_LIVES = "send_lives";
    public const string DTD_EVENT_BALANCE = "balance";
    public const string DTD_EVENT_QUEST = "quest";
    public const string DTD_EVENT_PUSH_POPUP = "push_popup";
    /// <summary>
    /// The value is "chests", plural, while the constant name is singular; match on the value when
    /// searching logs.
    /// </summary>
    public const string DTD_EVENT_CHEST = "chests";
    public const string DTD_EVENT_REWARD = "reward";
    public const string DTD_EVENT_PUSN_NOTIFICATION = "push_notification";
    public const string DTD_EVENT_TRY_AGAIN_BUNDLES_LOADING = "try_again_bundles_loading";
    public const string DTD_EVENT_START_BUNDLES_LOADING = "start_bundles_loading";
    public const string DTD_EVENT_AD_CLOSED = "ad_closed";
    public const string DTD_EVENT_MAKE_USER_ACTIVE = "make_user_active";
    public const string DTD_EVENT_CUSTOMIZE_LOCATION = "customize_location";
    public const string DTD_EVENT_NEW_ACCOUNT = "new_account";

    // parameters
    public const string DTD_PARAM_COINS = "Coins";
    /// <summary>
    /// The early parameter keys are PascalCase. Many of them have a *_LOWERCASE twin later with the
    /// snake_case spelling, for example Stars and stars, so the key written depends on which of the
    /// two constants the caller picks.
    /// </summary>
    public const string DTD_PARAM_VIEWS = "Views";
    public const string DTD_PARAM_DATE = "Date";
    public const string DTD_PARAM_TYPE = " Type";
    public const string DTD_PARAM_AMOUNT = "Amount";
    public const string DTD_PARAM_ALL = "All";
    public const string DTD_PARAM_QUEST_ID = "QuestID";
    public const string DTD_PARAM_QUEST_COINS = "QuestCoins";
    public const string DTD_PARAM_BUILDING_ID = "BuildingID";
    public const string DTD_PARAM_SKIN_ID = "SkinID";
    public const string DTD_PARAM_LEVEL = "Level";
    public const string DTD_PARAM_CHALLENGE_ID = "ChallengeId";
    public const string DTD_PARAM_CHALLENGE_COMPLETED = "ChallengeCompleted";
    public const string DTD_PARAM_REWARD_ID = "RewardId";
    public const string DTD_PARAM_ATTEMPTS = "Attempts";
    public const string DTD_PARAM_FAILED_LEVEL_ID = "FailedId";
    public const string DTD_PARAM_COMPLETED = "Completed";
    public const string DTD_PARAM_COINS_SPENT = "CoinsSpent";
    public const string DTD_PARAM_ADDITIONAL_STEPS = "AdditionalSteps";
    public const string DTD_PARAM_COINS_EARNED = "CoinsEarned";
    public const string DTD_PARAM_REWARDED_VIDEO = "RewardedVideo";
    public const string DTD_PARAM_DEPOSITS = "Deposits";
    public const string DTD_PARAM_LEVEL_DEPOSITS = "level_deposits";
    public const string DTD_PARAM_NEW_DEPOSITOR = "NewDepositor";
    public const string DTD_PARAM_GROSS = "Gross";
    public const string DTD_PARAM_BOOSTER_ID = "Booster";
    public const string DTD_PARAM_LOCATION_ID = "Location";
    public const string DTD_PARAM_DAY = "Day";
    public const string DTD_PARAM_DURATION = "Duration";
    public const string DTD_PARAM_MOVES_LEFT = "MovesLeft";
    public const string DTD_PARAM_MOVES_LIMIT = "MovesLimit";
    /// <summary>
    /// Has exactly the same text as DTD_PARAM_ITEM_ID_LOWERCASE, so both names write the same key.
    /// </summary>
    public const string DTD_PARAM_ITEM_ID = "item_id";
    /// <summary>
    /// "keys" is shared by DTD_PARAM_KEYS_LOWERCASE, DTD_CURRENCY_NAME_KEYS_LOWERCASE and
    /// DTD_VALUE_REWARD_ID_KEYS.
    /// </summary>
    public const string DTD_PARAM_KEYS = "keys";
    public const string DTD_PARAM_UNUSED_STEPS_TOTAL = "UnusedSteps";
    public const string DTD_PARAM_UNUSED_STEPS_TOTAL_LOWERCASE = "unused_steps";
    public const string DTD_PARAM_FRIENDS_AMOUNT = "Friends";
    public const string DTD_PARAM_ROULETTE_ID = "ChestId";
    public const string DTD_PARAM_SECTOR_INDEX = "Sector";
    public const string DTD_PARAM_SPINS_USED = "Spins";
    public const string DTD_PARAM_CATEGORY = "Category";
    /// <summary>
    /// Same text as DTD_PARAM_COINS_BALANCE_LOWERCASE, so both constants write one key.
    /// </summary>
    public const string DTD_PARAM_COINS_BALANCE = "coins_balance";
    public const string DTD_PARAM_SOURCE_ID = "source_id";
    public const string DTD_PARAM_COINS_RECEIVED = "coins_received";
    public const string DTD_PARAM_ADDITIONAL_STEPS_USED = "AdditionalStepsUsed";
    public const string DTD_PARAM_LOSING_STREAK = "LosingStreak";
    public const string DTD_PARAM_MECHANIC_ID = "MechanicId";
    public const string DTD_PARAM_STEP_ID = "StepId";
    /// <summary>
    /// "Success" is also the value of DTD_PARAM_SHARE_RESULT.
    /// </summary>
    public const string DTD_PARAM_SUCCESS = "Success";
    public const string DTD_PARAM_ERROR = "Error";
    public const string DTD_PARAM_STARS = "Stars";
    public const string DTD_PARAM_SESSION_TIME = "SessionTime";
    public const string DTD_PARAM_SCENE_NAME = "SceneName";
    public const string DTD_PARAM_ENABLED = "Enabled";
    public const string DTD_PARAM_DEVICE_ID = "DeviceId";
    public const string DTD_PARAM_DEVICE_ID_LOWERCASE = "device_id";
    public const string DTD_PARAM_INGAME_USER_ID = "ingame_userid";
    public const string DTD_PARAM_PLATFORM_ID = "platform_id";
    public const string DTD_PARAM_PURCHASE_NAME = "purchase_name";
    public const string DTD_PARAM_PRICE = "price";
    public const string DTD_PARAM_ISO_CODE = "ISOCode";
    public const string DTD_PARAM_BUNDLE_VERSION = "BundleVersion";
    public const string DTD_PARAM_BUNDLE_VERSION_MINOR = "BundleVersionMinor";
    public const string DTD_PARAM_LEVEL_VERSION = "level_ver";
    public const string DTD_PARAM_BOOSTS_USED_BEFORE_LEVEL = "BoostsBeforeLevel";
    public const string DTD_PARAM_BOOSTS_USED_ON_LEVEL = "BoostsOnLevel";
    public const string DTD_PARAM_BOOSTS_USED_BEFORE_LEVEL_LOWERCASE = "boosts_beforelvl";
    public const string DTD_PARAM_BOOSTS_USED_ON_LEVEL_LOWERCASE = "boosts_onlvl";
    public const string DTD_PARAM_CROWN = "Crown";
    public const string DTD_PARAM_AB_TESTING_ID = "ABTestingId";
    public const string DTD_PARAM_IS_TUTORIAL = "is_tutorial";
    public const string DTD_PARAM_TYPE_ID = "TypeId";

    /// <summary>
    /// Each pattern takes one argument. For goal 1 the two give "goal_1" and "goal_1_dynamic", and
    /// tiles_rec_{0} gives "tiles_rec_1". The first pattern's text is the same as MECHANIC_ID_GOAL.
    /// </summary>
    public const string DTD_PARAM_GOAL_FORMAT = "goal_{0}";
    public const string DTD_PARAM_GOAL_DYNAMIC_FORMAT = "goal_{0}_dynamic";
    public const string DTD_PARAM_TILE_REC_FORMAT = "tiles_rec_{0}";
    public const string DTD_PARAM_X_BOOSTER = "x_booster";
    public const string DTD_PARAM_X_BOOSTER_SPEED = "x_booster_speed";

    public const string DTD_PARAM_STEPS_LIMIT = "steps_lim";
    public const string DTD_PARAM_ADDITIONAL_MOVES_PURCHASED = "adsteps";
    public const string DTD_PARAM_BOOST_USED_IN_LEVEL = "BoostsUsedInLevel";
    public const string DTD_PARAM_BOOST_USED_BEFORE_LEVEL = "BoostsUsedBeforeLevel";
    /// <summary>
    /// Both take one argument, but the second has no underscore before it: 3 gives "booster_3" and
    /// "booster_add3". DTD_VALUE_REWARD_ID_BOOSTER has the same text as the first pattern.
    /// </summary>
    public const string DTD_PARAM_BOOSTER_FORMAT = "booster_{0}";
    public const string DTD_PARAM_BOOSTER_BOUGHT_FORMAT = "booster_add{0}";

    /// <summary>
    /// The argument is joined directly to the word, so 2 gives "ratio2".
    /// </summary>
    public const string DTD_PARAM_FRUIT_RATIO = "ratio{0}";
    public const string DTD_PARAM_DYNAMIC_MECHANICS = "dynamic_mechanics";

    public const string DTD_PARAM_TUTOR_BRANCH = "branch";
    /// <summary>
    /// Same text as DTD_PARAM_TUTORIAL_STEP_ID further down.
    /// </summary>
    public const string DTD_PARAM_STEP_ID_LOWERCASE = "tutorial_step_id";
    public const string DTD_PARAM_TASK_ID = "task_id";
    public const string DTD_PARAM_TASK_TYPE = "task_type";
    public const string DTD_PARAM_TASK_ACTION_ID = "task_action_id";

    public const string DTD_PARAM_CURRENCY_PASSED = "cur_pass";
    /// <summary>
    /// One argument, joined with no separator: 1 gives "cur_spent1".
    /// </summary>
    public const string DTD_PARAM_CURRENCY_SPENT_FORMAT = "cur_spent{0}";
    public const string DTD_PARAM_LOCATION_UNLOCKED = "location_unlocked";
    public const string DTD_PARAM_CHEST_ID = "chest_id";
    public const string DTD_PARAM_SECTOR = "sector";
    /// <summary>
    /// These two are meant to be filled with the same index so that a reward and its amount pair
    /// up, for example "reward_id1" and "reward_id1_amount". The tournament pattern "reward_id_{0}"
    /// adds an underscore and yields "reward_id_1", a different key.
    /// </summary>
    public const string DTD_PARAM_REWARD_ID_FORMAT = "reward_id{0}";
    public const string DTD_PARAM_REWARD_ID_AMOUNT_FORMAT = "reward_id{0}_amount";
    public const string DTD_PARAM_REWARD_ID_LOWERCASE = "reward_id";

    public const string DTD_PARAM_LEVEL_SOURCE_TYPE_ID = "level_source_type_id";
    public const string DTD_PARAM_CLICK = "click";
    public const string DTD_PARAM_LOGIN = "login";
    public const string DTD_PARAM_PUSH_TYPE = "push_type";
    public const string DTD_PARAM_TOKEN = "token";

    /// <summary>
    /// These six values spell the names listed in boosterAnalyticsIds, but in a different order:
    /// MixAndDouble comes first here, while DoubleIcecream comes first in the array.
    /// </summary>
    public const string DTD_PARAM_BOOSTER_MIX_AND_DOUBLE = "MixAndDouble";
    public const string DTD_PARAM_BOOSTER_DOUBLE_ICECREAM = "DoubleIcecream";
    public const string DTD_PARAM_BOOSTER_TRIPLE_AND_DOUBLE = "TripleAndDouble";
    public const string DTD_PARAM_BOOSTER_ICECREAM_BOX = "IcecreamBox";
    public const string DTD_PARAM_BOOSTER_BROOM = "Broom";
    public const string DTD_PARAM_BOOSTER_SWAP = "Swap";

    public const string DTD_PARAM_SHARE_TYPE = "Type";
    public const string DTD_PARAM_SHARE_ITEM = "Item";
    public const string DTD_PARAM_SHARE_RESULT = "Success";

    public const string DTD_PARAM_MAJOR_BUNDLE_VERSION = "bundle_ver";

    public const string DTD_PARAM_UNIQ_ATTEMPT_ID = "attempt_id";

    public const string DTD_PARAM_AB_GROUP_ID = "abgroup";

    /// <summary>
    /// Snake_case counterparts of earlier PascalCase keys begin here.
    /// </summary>
    public const string DTD_PARAM_TYPE_LOWERCASE = "type";
    public const string DTD_PARAM_TYPE_ID_LOWERCASE = "type_id";
    public const string DTD_PARAM_LEVEL_ID_LOWERCASE = "level_id";
    public const string DTD_PARAM_COMPLETED_LOWERCASE = "completed";
    public const string DTD_PARAM_TYPE_COMPLETED = "type_completed";
    public const string DTD_PARAM_FRIENDS_AMOUNT_LOWERCASE = "friends";
    public const string DTD_PARAM_NEW_DEPOSITOR_LOWERCASE = "new_depositor";
    public const string DTD_PARAM_ITEM_ID_LOWERCASE = "item_id";
    public const string DTD_PARAM_SPENT = "spent";
    public const string DTD_PARAM_CURRENCY_TYPE = "curr_type";
    public const string DTD_PARAM_CATEGORY_LOWERCASE = "category";
    public const string DTD_PARAM_ACTION_ID = "action_id";
    public const string DTD_PARAM_AMOUNT_LOWERCASE = "amount";
    public const string DTD_PARAM_STARS_LOWERCASE = "stars";
    public const string DTD_PARAM_SELECTED = "selected";
    public const string DTD_PARAM_LIVES = "lives";
    public const string DTD_PARAM_COINS_SPENT_LOWERCASE = "coins_spent";
    public const string DTD_PARAM_COINS_SPENT_CONVERTED = "gold_value";
    public const string DTD_PARAM_CURR1_RECEIVED = "curr1_received";
    public const string DTD_PARAM_CURR2_RECEIVED = "curr2_received";
    public const string DTD_PARAM_GROSS_LOWERCASE = "gross";
    /// <summary>
    /// Takes one argument: 1 gives "cur_bal1".
    /// </summary>
    public const string DTD_PARAM_CURRENCY = "cur_bal{0}";
    public const string DTD_PARAM_FRIENDIES = "friendies";
    public const string DTD_PARAM_KEYS_LOWERCASE = "keys";
    public const string DTD_PARAM_SUB_CATEGORY = "sub_category";
    public const string DTD_PARAM_ACCEPT = "accept";
    public const string DTD_PARAM_IS_DEPOSITOR = "is_depositor";
    public const string DTD_PARAM_STORE_PROCEED = "store_proceed";
    public const string DTD_PARAM_AUTO_SYNC = "auto_sync";
    public const string DTD_PARAM_LEVEL_NEW = "level_new";
    public const string DTD_PARAM_LEVEL_LAST = "level_last";
    /// <summary>
    /// The argument sits in the middle: 2 gives "currency2_new".
    /// </summary>
    public const string DTD_PARAM_CURRENCY_NEW = "currency{0}_new";
    public const string DTD_PARAM_CURRENCY_LAST = "cyrrency{0}_last";
    public const string DTD_PARAM_UNSYNC_COINS = "unsync_coins";
    public const string DTD_PARAM_UNSYNC_LEVEL = "unsync_level_main";
    public const string DTD_PARAM_SOURCE_TYPE_ID_LOWERCASE = "source_type_id";
    public const string DTD_PARAM_SPENT_SOURCE = "spent_source";
    public const string DTD_PARAM_SPENT_SOURCE_ID = "spent_source_id";
    public const string DTD_PARAM_CUSTOM_TYPE = "custom_type";
    public const string DTD_PARAM_SELECTED_ITEM_ID = "selected_item_id";
    /// <summary>
    /// Four single-argument patterns with the index appended directly: 1 gives "pre_curr1",
    /// "pre_boost1", "post_curr1" and "post_boost1".
    /// </summary>
    public const string DTD_PARAM_PRE_CURRENCY = "pre_curr{0}";
    public const string DTD_PARAM_PRE_BOOST = "pre_boost{0}";
    public const string DTD_PARAM_POST_CURRENCY = "post_curr{0}";
    public const string DTD_PARAM_POST_BOOST = "post_boost{0}";

    /// <summary>
    /// Most tournament keys take one argument, and winner_{0}_rank puts it in the middle (2 gives
    /// "winner_2_rank"). total_score and score_rec take none, and passing them to string.Format
    /// with an argument leaves them unchanged.
    /// </summary>
    public const string DTD_PARAM_TOURNAMENT_FINISHED = "tour_fin_{0}";
    public const string DTD_PARAM_TOURNAMENT_GROUP_ID = "group_id_{0}";
    public const string DTD_PARAM_TOURNAMENT_TOTAL_SCORE = "total_score";
    public const string DTD_PARAM_TOURNAMENT_RANKING = "ranking_{0}";
    public const string DTD_PARAM_TOURNAMENT_WINNER = "winner_{0}";
    public const string DTD_PARAM_TOURNAMENT_REWARD_ID = "reward_id_{0}";
    public const string DTD_PARAM_TOURNAMENT_SCORE_RECEIVED = "score_rec";
    public const string DTD_PARAM_TOURNAMENT_SCORE_BALANCE = "score_{0}";
    public const string DTD_PARAM_TOURNAMENT_WINNER_RANK = "winner_{0}_rank";
    /// <summary>
    /// Fixed screen values with no placeholders. The "hint" value below is the only one without the
    /// "tour_" prefix.
    /// </summary>
    public const string DTD_PARAM_TOURNAMENT_SCREEN_START_1 = "tour_start_1";
    public const string DTD_PARAM_TOURNAMENT_SCREEN_START_2 = "tour_start_2";
    public const string DTD_PARAM_TOURNAMENT_SCREEN_REWARD = "tour_reward";
    public const string DTD_PARAM_TOURNAMENT_SCREEN_FINISH = "tour_fin";
    public const string DTD_PARAM_TOURNAMENT_CLICK_ON_LEADERBOARD = "tour_leaderb";
    public const string DTD_PARAM_TOURNAMENT_CLICK_ON_HINT = "hint";

    /// <summary>
    /// Achievement id and current-level keys, both lower snake_case with an "ach_" prefix.
    /// </summary>
    public const string DTD_PARAM_ACHIEVEMENTS_ID = "ach_id";
    public const string DTD_PARAM_ACHIEVEMENTS_CURENT_LEVEL = "ach_level";

    public const string DTD_PARAM_TUTORIAL_STEP_ID = "tutorial_step_id";

    public const string DTD_PARAM_LOCATION_ID_LOWERCASE = "location_id";

    public const string DTD_PARAM_TRIGGERED_BY = "trig_by";

    public const string DTD_PARAM_TARGET = "target";
    public const string DTD_PARAM_END = "end";
    public const string DTD_PARAM_REWARD_TYPE = "reward_type";
    public const string DTD_PARAM_REWARD = "reward";
    public const string DTD_PARAM_LIVES_BALANCE = "lives_balance";
    public const string DTD_PARAM_COINS_BALANCE_LOWERCASE = "coins_balance";

    public const string DTD_PARAM_SCREEN_SOURCE = "screen_source";

    public const string DTD_PARAM_SCREEN_ID = "screen_id";

    public const string DTD_PARAM_AD_PROVIDER_TYPE = "ad_type";

    public const string DTD_PARAM_BUILD_VERSION = "build_version";

    public const string DTD_PARAM_ENVIRONMENT = "environment";

    #region User Properties

    /// <summary>
    /// The keys in this region are plain lower snake_case and have no placeholders.
    /// </summary>
    public const string DTD_PARAM_DURATION_LOWERCASE = "duration";
    public const string DTD_PARAM_START_TIME = "start_time";
    public const string DTD_PARAM_END_TIME = "end_time";
    public const string DTD_PARAM_SYSTEM_LANGUAGE = "system_language";

    #endregion

    #region AssetBundle related parameters

    /// <summary>
    /// The two asset bundle keys: the load-type constant writes "bundle_type", not a "load" word.
    /// </summary>
    public const string DTD_PARAM_BUNDLE_NAME = "bundle_name";
    public const string DTD_PARAM_BUNDLE_LOAD_TYPE = "bundle_type";

    #endregion

    #region Inteasa parameters

    /// <summary>
    /// PascalCase keys. ActionId here and action_id from DTD_PARAM_ACTION_ID are different strings,
    /// so the two do not match each other.
    /// </summary>
    public const string DTD_PARAM_USER_ID_INVITATION_SENDER = "UserIdInvitationSender";
    public const string DTD_PARAM_REFERAL_ID = "ReferalId";
    public const string DTD_PARAM_INVITATION_SEND_BY = "InvitationSendBy";
    public const string DTD_PARAM_ACTION_ID_CAMELCASE = "ActionId";

    #endregion

    /// <summary>
    /// Single-letter values, one each for day, week and month.
    /// </summary>
    public const string DTD_TOURNAMENT_TYPE_DAY = "d";
    public const string DTD_TOURNAMENT_TYPE_WEEK = "w";
    public const string DTD_TOURNAMENT_TYPE_MONTH = "m";

    /// <summary>
    /// "Coins" is also the value of DTD_PARAM_COINS. The lowercase variants give "coins" and
    /// "keys", which other constants also use.
    /// </summary>
    public const string DTD_CURRENCY_NAME_COINS = "Coins";
    public const string DTD_CURRENCY_NAME_FRENDIES = "Frendies";
    public const string DTD_CURRENCY_NAME_COINS_LOWERCASE = "coins";
    public const string DTD_CURRENCY_NAME_KEYS_LOWERCASE = "keys";

    /// <summary>
    /// The purchase type values are PascalCase. The purchase item values in the next block are
    /// snake_case and some of them are patterns.
    /// </summary>
    public const string DTD_PURCHASE_TYPE_REFILL_OF_LIVES = "RefillOfLives";
    public const string DTD_PURCHASE_TYPE_CONINUE_PLAYING = "ContinuePlaying";
    public const string DTD_PURCHASE_TYPE_BOOSTS = "Boosts";

    /// <summary>
    /// Only turns_refill_{0}, skip_quest_{0} and booster_{0}_{1} need arguments. The booster
    /// pattern needs two, and string.Format throws FormatException if fewer are passed, while extra
    /// arguments are ignored.
    /// </summary>
    public const string DTD_PURCHASE_ITEM_REFILL_OF_LIVES = "refill_of_lives";
    public const string DTD_PURCHASE_ITEM_TURNS_REFILL = "turns_refill_{0}";
    public const string DTD_PURCHASE_ITEM_RETURN_LIZARD = "return_lizard";
    public const string DTD_PURCHASE_ITEM_BOOSTERS = "booster_{0}_{1}";
    public const string DTD_PURCHASE_ITEM_SKIP_QUEST = "skip_quest_{0}";

    /// <summary>
    /// Most reward sources take one argument (5 gives "level_5"). follow_us, reward_for_update,
    /// fb_reward and invitation are fixed.
    /// </summary>
    public const string DTD_REWARD_SOURCE_LEVEL = "level_{0}";
    public const string DTD_REWARD_SOURCE_FOLLOW_US = "follow_us";
    public const string DTD_REWARD_SOURCE_MAIL = "mail_reward_{0}";
    public const string DTD_REWARD_SOURCE_FOR_GAME_UPDATE = "reward_for_update";
    public const string DTD_REWARD_SOURCE_FB = "fb_reward";
    public const string DTD_REWARD_SORCE_DAILY_BONUS = "daily_bonus_{0}";
    public const string DTD_REWARD_SOURCE_INVITATION = "invitation";
    public const string DTD_REWARD_SOURCE_ROULETTE = "roulette_{0}";
    public const string DTD_REWARD_SOURCE_PLANTATION = "plant_{0}";
    public const string DTD_REWARD_SOURCE_PET = "pet_{0}";
    public const string DTD_REWARD_SOURCE_TOURNAMENT = "tournament_{0}";
    public const string DTD_REWARD_SOURCE_ACHIEVEMENTS = "achievement_{0}";
    public const string DTD_REWARD_SOURCE_FRIENDIES = "friendies_{0}";

    /// <summary>
    /// "main_scene" is also SOURCE_TYPE_ID_MAIN_SCENE, and "reward" appears again in
    /// DTD_EVENT_REWARD, DTD_PARAM_REWARD and SOURCE_ID_REWARD.
    /// </summary>
    public const string DTD_INVITE_TYPE_MAIN_SCENE = "main_scene";
    public const string DTD_INVITE_TYPE_REMINDER_BETWEEN_LEVELS = "reminder_between_levels";
    public const string DTD_INVITE_TYPE_REWARD = "reward";
    public const string DTD_INVITE_TYPE_REMINDER_LIVES_POPUP = "reminder_lives_popup";

    /// <summary>
    /// The first three categories are PascalCase and the rest lowercase. Several values repeat
    /// others: "match3", "shop", "location" and "challenge" each appear under other names as well.
    /// </summary>
    public const string DTD_CATEGORY_LEVEL_COMPLETED = "LevelCompleted";
    public const string DTD_CATEGORY_DAILY_BONUS = "DailyBonus";
    public const string DTD_CATEGORY_PLANT = "Plant";
    public const string DTD_CATEGORY_BUILDING = "building";
    public const string DTD_CATEGORY_MATCH3 = "match3";
    public const string DTD_CATEGORY_BOOSTERS = "boosters";
    public const string DTD_CATEGORY_SHOP = "shop";
    public const string DTD_CATEGORY_LOCATION = "location";
    public const string DTD_CATEGORY_QUESTS = "quests";
    public const string DTD_CATEGORY_ADVERTISING = "ads";
    public const string DTD_CATEGORY_ACHIEVEMENT = "achievement";
    public const string DTD_CATEGORY_IAP = "iap";
    public const string DTD_CATEGORY_CHALLENGE = "challenge";
    public const string DTD_CATEGORY_PUSH = "push";
    public const string DTD_CATEGORY_SPECIAL_EVENTS = "events";
    public const string DTD_SUB_CATEGORY = "animal";

    public const string DTD_VALUE_NONE = "none";

    /// <summary>
    /// Two states, Seen and Done, written as capitalised single words.
    /// </summary>
    public const string DTD_VALUE_FUE_SEEN = "Seen";
    public const string DTD_VALUE_FUE_DONE = "Done";

    public const string DTD_VALUE_MOVE_AFTER_FUE = "MoveAfterFUE";

    /// <summary>
    /// Main and Challenge are capitalised, unlike the lowercase SOURCE_TYPE_ID_MAIN_LEVEL and
    /// SOURCE_TYPE_ID_CHALLENGE values.
    /// </summary>
    public const string DTD_VALUE_LEVEL_TYPE_MAIN = "Main";
    public const string DTD_VALUE_LEVEL_TYPE_CHALLENGE = "Challenge";

    public const string DTD_VALUE_RATE_APP_FROM_POPUP = "level_finished";
    public const string DTD_VALUE_RATE_APP_FROM_SETTINGS = "settings";

    public const string DTD_VALUE_TRIGGERED_BY_USER = "user";
    public const string DTD_VALUE_TRIGGERED_BY_GAME = "game";

    public const string DTD_VALUE_SHARE_TYPE_FACEBOOK = "fb";

    public const string DTD_VALUE_LOCATION_ACTION_UNLOCKED = "unlocked";
    public const string DTD_VALUE_LOCATION_ACTION_RESTORED = "restored";

    public const string DTD_VALUE_AD_TARGET_COINS = "coins";
    public const string DTD_VALUE_AD_TARGET_LIVES = "lives";

    public const string DTD_VALUE_CATEGORY_PETS = "animal";
    public const string DTD_VALUE_CATEGORY_SKINS = "skin";
    public const string DTD_VALUE_CATEGORY_BUILDINGS = "decor";
    public const string DTD_VALUE_CATEGORY_PLANTS = "plant";
    public const string DTD_VALUE_CATEGORY_DEFAULT = "default";

    public const string DTD_VALUE_ACTION_RECEIVED = "received";
    public const string DTD_VALUE_ACTION_SPENT = "spent";

    /// <summary>
    /// Each screen source takes one argument: 3 gives "match3_pass_3" or "location_3".
    /// </summary>
    public const string DTD_VALUE_SCREEN_SOURCE_LEVEL_COMPLETED = "match3_pass_{0}";
    public const string DTD_VALUE_SCREEN_SOURCE_LOCATION_COMPLETED = "location_{0}";
    public const string DTD_VALUE_SCREEN_SOURCE_PET_UNLOCKED = "animal_{0}";
    public const string DTD_VALUE_SCREEN_SOURCE_PLANT_UNLOCKED = "plant_{0}";

    /// <summary>
    /// These three are the possible results of a higher, lower or equal comparison.
    /// </summary>
    public const string DTD_VALUE_UNSYNC_HIGHER = "higher";
    public const string DTD_VALUE_UNSYNC_LOWER = "lower";
    public const string DTD_VALUE_UNSYNC_EQUAL = "equal";

    public const string DTD_VALUE_DYNAMIC_MECHANICS_YOGURT = "yogurt";

    public const string DTD_VALUE_QUEST_TYPE_MAINSTORY = "main_quest";
    public const string DTD_VALUE_QUEST_TYPE_SIDE = "side_quest";
    public const string DTD_VALUE_QUEST_TYPE_FRIENDIES = "friendies";

    public const string DTD_VALUE_QUEST_ACTION_COMPLETED = "passed";

    public const string DTD_VALUE_SOURCE_ID_BANK = "bank";
    public const string DTD_VALUE_SOURCE_ID_TOURNAMENT = "tournament";

    public const string DTD_VALUE_ROULETTE_ID_FORMAT = "roueltte_{0}";

    public const string DTD_VALUE_PUSH_TYPE_LOCAL = "local";
    public const string DTD_VALUE_PUSH_TYPE_REMOTE = "remote";

    /// <summary>
    /// "local" is shared with DTD_VALUE_PUSH_TYPE_LOCAL, so the value alone does not say whether it
    /// was a sync type or a push type.
    /// </summary>
    public const string DTD_VALUE_SYNC_TYPE_LOCAL = "local";
    public const string DTD_VALUE_SYNC_TYPE_SERVER = "server";

    public const string DTD_VALUE_AUTO_SYNC_TYPE_AUTO = "auto";
    public const string DTD_VALUE_AUTO_SYNC_TYPE_POPUP = "popup";

    /// <summary>
    /// Int step numbers. Only steps 2, 7 and 8 of the tournament sequence and step 1 of the general
    /// sequence have names here.
    /// </summary>
    public const int DTD_VALUE_TOURNAMENT_TUTORIAL_SEQUENCE__STEP_2 = 2;
    public const int DTD_VALUE_TOURNAMENT_TUTORIAL_SEQUENCE__STEP_7 = 7;
    public const int DTD_VALUE_TOURNAMENT_TUTORIAL_SEQUENCE__STEP_8 = 8;
    public const int DTD_VALUE_TUTORIAL_SEQUENCE_STEP_NEW_USER = 1;

    /// <summary>
    /// Reward id patterns take zero, one or two arguments. customization_{0}_{1}, pet_skin_{0}_{1}
    /// and building_progress_{0}_{1} need two, for example 4 and 2 give "customization_4_2".
    /// </summary>
    public const string DTD_VALUE_REWARD_ID_COINS = "coins";
    public const string DTD_VALUE_REWARD_ID_KEYS = "keys";
    public const string DTD_VALUE_REWARD_ID_ANIMAL = "animal_{0}";
    public const string DTD_VALUE_REWARD_ID_BOOSTER = "booster_{0}";
    public const string DTD_VALUE_REWARD_ID_BUILDING = "building_{0}";
    public const string DTD_VALUE_REWARD_ID_CUSTOMIZATION = "customization_{0}_{1}";
    public const string DTD_VALUE_REWARD_ID_DRESS = "skin_{0}";
    public const string DTD_VALUE_REWARD_ID_FRIENDIES = "friendies";
    public const string DTD_VALUE_REWARD_ID_GAME_RESOURCE = "game_resource_{0}";
    public const string DTD_VALUE_REWARD_ID_INFINITE_LIVES = "infinite_lives";
    public const string DTD_VALUE_REWARD_ID_LIVES_REFILL = "lives_refill";
    public const string DTD_VALUE_REWARD_ID_LIFE = "life";
    public const string DTD_VALUE_REWARD_ID_PET_SKIN = "pet_skin_{0}_{1}";
    public const string DTD_VALUE_REWARD_ID_QUEST = "quest_{0}";
    public const string DTD_VALUE_REWARD_ID_ROULETTE = "roulette_{0}";
    public const string DTD_VALUE_REWARD_ID_BUILDING_PROGRESS = "building_progress_{0}_{1}";
    public const string DTD_VALUE_REWARD_ID_SHOP = "shop_{0}";

    /// <summary>
    /// Plural type words, unlike the singular category values such as "skin" and "animal" above.
    /// </summary>
    public const string DTD_VALUE_CUSTOMIZATION_TYPE_BUILDINGS = "buildings";
    public const string DTD_VALUE_CUSTOMIZATION_TYPE_ANIMALS = "animals";
    public const string DTD_VALUE_CUSTOMIZATION_TYPE_SKINS = "skins";

    /// <summary>
    /// The two environment values, "dev" and "production".
    /// </summary>
    public const string DTD_VALUE_ENVIRONMENT_DEVELOPMENT = "dev";
    public const string DTD_VALUE_ENVIRONMENT_PRODUCTION = "production";

    public const string AB_TESTING_METHOD_INIT = "Init";
    public const string AB_TESTING_METHOD_ON_LEVEL_END = "OnLevelEnd";
    public const string AB_TESTING_METHOD_ON_PAYMENT = "OnPayment ";

    #endregion

    #region GameSparks Constants

    /// <summary>
    /// Upper-case offline event names. CONNECT and DISCONNECT form a pair, as do SEND_TRANSACTION
    /// and TRANSACTION_RESULT.
    /// </summary>
    public const string GS_OFFLINE_EVENT_CONNECT = "CONNECT";
    public const string GS_OFFLINE_EVENT_SET_LEVEL = "SET_LEVEL";
    public const string GS_OFFLINE_EVENT_DISCONNECT = "DISCONNECT";
    public const string GS_OFFLINE_EVENT_SEND_TRANSACTION = "SEND_TRANSACTION";
    public const string GS_OFFLINE_EVENT_TRANSACTION_RESULT = "TRANSACTION_RESULT";

    #region Source Type Ids

    /// <summary>
    /// "match3", "main_scene", "quest" and "challenge" each repeat values of constants in other
    /// groups.
    /// </summary>
    public const string SOURCE_TYPE_ID_MATCH3 = "match3";       
    public const string SOURCE_TYPE_ID_DEFAULT = "default";
    public const string SOURCE_TYPE_ID_JOURNAL = "journal";
    public const string SOURCE_TYPE_ID_MAIN_SCENE = "main_scene";   
    public const string SOURCE_TYPE_ID_QUEST = "quest";
    public const string SOURCE_TYPE_ID_FRIENDS = "friends";
    public const string SOURCE_TYPE_ID_MAIN_LEVEL = "main_level";
    public const string SOURCE_TYPE_ID_CHALLENGE = "challenge";
    public const string SOURCE_TYPE_ID_FUE_LEVEL = "fue";
    public const string SOURCE_TYPE_ID_ENDLESS_LEVEL = "infinite";

    #endregion

    #region Source Ids

    /// <summary>
    /// Booster source ids all start with "booster_".
    /// </summary>
    public const string SOURCE_ID_BOOSTER_HAMMER = "booster_hammer";
    public const string SOURCE_ID_BOOSTER_SWAP = "booster_swap";
    public const string SOURCE_ID_BOOSTER_PRE_LEVEL = "booster_pre_level";

    public const string SOURCE_ID_CUSTOMIZATION = "customization";

    public const string SOURCE_ID_COINS_BUTTON = "coins_button";
    public const string SOURCE_ID_SECRET_CHEST = "secret_chest";
    public const string SOURCE_ID_MORE_LIVES = "more_lives";
    public const string SOURCE_ID_OUT_OF_MOVES = "out_of_moves";
    public const string SOURCE_ID_BALOONS_FLY_AWAY = "ballons_fly_away";

    /// <summary>
    /// "shop" and "quest" here have the same text as SOURCE_TYPE_ID_QUEST, DTD_EVENT_SHOP and
    /// DTD_CATEGORY_SHOP.
    /// </summary>
    public const string SOURCE_ID_QUEST = "quest";
    public const string SOURCE_ID_SEQUENCE_OUT_OF_MOVES = "seq_out_of_moves";
    public const string SOURCE_ID_SHOP = "shop";
    public const string SOURCE_ID_SPECIAL_OFFER_AUTO = "special_offer_auto";
    public const string SOURCE_ID_SPECIAL_OFFER = "special_offer";
    public const string SOURCE_ID_SELF = "self";
    public const string SOURCE_ID_COLLECTIONS = "collections";
    public const string SOURCE_ID_REWARD = "reward";

    #endregion

    // Log Event Parameters
    public const string GS_PARAM_DEPOSIT_AMOUNT = "deposit_amount";
    /// <summary>
    /// Transaction keys in lower snake_case. In receive_amount_1 and bonus_amount_1 the trailing 1
    /// is literal text, not a placeholder.
    /// </summary>
    public const string GS_PARAM_DEPOSIT_CURRENCY = "deposit_currency";
    public const string GS_PARAM_INTERNAL_TXN_ID = "internal_transaction_id";
    public const string GS_PARAM_OFFER_ID = "offer_id";
    public const string GS_PARAM_OFFER_POSITION = "offer_position";
    public const string GS_PARAM_OFFER_SEGMENT_ID = "offer_segment_id";
    public const string GS_PARAM_RECEIVE_COINS_AMOUNT = "receive_amount_1";
    public const string GS_PARAM_BONUS_COINS_AMOUNT = "bonus_amount_1";
    public const string GS_PARAM_TXN_SOURCE_ID = "transaction_source_id";
    public const string GS_PARAM_ORIGINAL_OFFER_AMOUNT = "original_offer_amount";
    public const string GS_PARAM_EXTERNAL_TXN_ID = "external_transaction_id";
    public const string GS_PARAM_TXN_STATUS_ID = "transaction_status_id";
    public const string GS_PARAM_PAID_TAX_AMOUNT = "paid_tax_amount";
    public const string GS_PARAM_PAYMENT_METHO_ID = "payment_method_id";

    // Transaction Source IDs
    public const int GS_REGULAR_TXN_SOURCE = 0;

    // Transaction Status IDs
    public const int GS_TXN_STATUS_AUTHORIZED = 1;
    /// <summary>
    /// Together with GS_TXN_STATUS_AUTHORIZED, the status codes run 1 to 5 with no gaps, so a new
    /// status needs an unused int.
    /// </summary>
    public const int GS_TXN_STATUS_REFUSED = 2;
    public const int GS_TXN_STATUS_CANCELED = 3;
    public const int GS_TXN_STATUS_PENDING = 4;
    public const int GS_TXN_STATUS_ERROR = 5;

    // Payment Method IDs
    public const int GS_PAYMENT_METHOD_FACEBOOK = 1;
    /// <summary>
    /// Payment method ids are 1, 9 and 10, which are not consecutive. Code that compares against
    /// these needs the exact numbers, not positions.
    /// </summary>
    public const int GS_PAYMENT_METHOD_GOOGLE_PLAY = 9;
    public const int GS_PAYMENT_METHOD_APP_STORE = 10;

    #endregion

    #endregion

    /// <summary>
    /// Returns the weight for a colour-block level by reading _statsMissingColorBlock with a
    /// 1-based level. Levels 1 to 4 give 1, 2, 3 and 3, and any other level gives 0.
    /// </summary>
    public static float GetStatsMissingColorBlock(int colorBlockLevel)
    {
        // The range comes from the array length, so 0, negatives and anything above 4 skip the
        // read instead of throwing IndexOutOfRangeException.
        if (colorBlockLevel > 0 && colorBlockLevel <= _statsMissingColorBlock.Length)
        {
            // Subtracts one to turn the level into an array index: level 3 reads index 2, which is
            // 3.0f.
            return _statsMissingColorBlock[colorBlockLevel - 1];
        }

        // No array entry is 0, so a 0 result always means the level was out of range.
        return 0;
    }

    /// <summary>
    /// Always returns the literal "android"; nothing is checked at run time.
    /// </summary>
    public static string GetPlatformType()
    {
        return "android";     
    }

    /// <summary>
    /// Four weights indexed by level minus one. The range check uses Length, so adding an entry
    /// extends the accepted levels without other changes. It is a static initializer, so it is set
    /// before the first call to GetStatsMissingColorBlock.
    /// </summary>
    private static float[] _statsMissingColorBlock = new float[] {1.0f, 2.0f, 3.0f, 3.0f};

    /// <summary>
    /// Arrays cannot be const in C#, so these two lists are static fields. The order of BoosterType
    /// values here is the order that anyone iterating the array sees.
    /// </summary>
    public static BoosterType[] boosterAnalyticsIds = new BoosterType[]
    {
        BoosterType.DoubleIcecream,
        BoosterType.MixAndDouble,
        BoosterType.TripleAndDouble,
        BoosterType.IcecreamBox,
        BoosterType.Broom,
        BoosterType.Swap
    };

    /// <summary>
    /// Six ids, 0 to 5, where each entry equals its index.
    /// </summary>
    public static int[] fruitsAnalyticsIds = new int[]
    {
        0,
        1,
        2,
        3,
        4,
        5
    };
}
