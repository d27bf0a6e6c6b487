/*
 * Holds the string and numeric constants shared across the game: resource folder names, asset
 * bundle names and paths, localization sheet names, storage keys, external links, analytics format
 * strings and timing values. Three static methods pick a storage key name for the current
 * environment from the general settings.
 */
using System;

/// <summary>
/// Data communication constatns
/// </summary>
public static class Constants
{
    /// <summary>
    /// Name of the base UI; a plain identifier rather than a folder path.
    /// </summary>
    public const string BASE_UI = "base_ui";


    // path to actions folder
    public const string PATH_TO_ACTIONS = "Actions";

    // path to dialogue game objects folder
    public const string PATH_TO_DIALOGUE_GAME_OBJECTS = "DialogueGO";

    // path to dialogue sprites folder
    public const string PATH_TO_DIALOGUE_SPRITES = "DialogueSprites";

    // path to dialogue prefabs folder
    public const string PATH_TO_DIALOGUE_PREFABS = "DialoguePrefabs";

    /// <summary>
    /// Most folder names carry no trailing slash, so callers add the separator when joining a file
    /// name. The few that end in a slash are noted where they appear.
    /// </summary>
    public const string PATH_TO_FUE_PREFABS = "FUEPrefabs";

    // path to mail icons folder
    public const string PATH_TO_MAIL_ICONS = "MailIcons";

    // path to mail windows folder
    public const string PATH_TO_MAIL_WINDOWS = "MailWindows";
    public const string PATH_TO_MAIL_SPRITES = "MailSprites";

    // path to reward prefabs folder
    public const string PATH_TO_UI_REWARD_PREFABS = "RewardPrefabs";

    public const string PATH_TO_CUSTOMIZATION_SPRITES = "Customization";

    // path to quest icons folder
    public const string PATH_TO_QUEST_ICONS = "UI/QuestIcons";

    // path to story photos folder
    public const string PATH_TO_STORY_PHOTOS = "StoryPhotos";

    public const string PATH_TO_JOURNAL_FRIENDS = "JournalFriends";

    //path to photo folder
    public const string PATH_TO_PHOTOS = "Photos";

    public const string PATH_TO_TEXT_STYLES = "TextStyles";

    /// <summary>
    /// Nested under the TextStyles folder named by the previous constant.
    /// </summary>
    public const string PATH_TO_TEXT_STYLES_TEMPLATES = "TextStyles/StylesTemplates";

    // path to ui audio clips folder
    public const string PATH_TO_UI_AUDIO_CLIPS = "Audio/UI";

    //path to in-game boosters prefab folder
    public const string PATH_TO_UI_BOOSTERS = "UI/Match3/Boosters/";

    // path to resources folder
    public const string PATH_TO_CHARACTER_FOLDER = "Characters";

    // path to character navigation path folder
    public const string PATH_TO_NAVIGATIONPATH = "Waypoints";
    public const string PATH_TO_SCRIPTABLE_NAVIGATIONPATH = "ScriptableWaypoints";

    public const string PATH_TO_WARDROPE_SKINS = "CharacterSkins";

    public const string PATH_TO_LANGUAGE_ICONS = "LanguageIcons";

    public const string PATH_TO_PETS_IMAGE = "Pets";

    public const string PATH_TO_MY_SHOP_IMAGE = "MyShop";

    public const string PATH_TO_MY_GARDEN_IMAGE = "MyGarden";

    public const string PATH_TO_ROULETTE_IMAGES = "Roulette";

    public const string PATH_TO_ANIMALS_SETTINGS = "AnimalsDataBase";

    public const string PATH_TO_COLLECTION_SETTINGS = "UIShopData";

    public const string PATH_TO_PASSERS_SETTINGS = "PassersDataBase";

    /// <summary>
    /// Shares the UI/ prefix with the quest icon and booster folders.
    /// </summary>
    public const string PATH_TO_ICONS = "UI/Icons";

    /// <summary>
    /// Special events and match-3 creator folders; the creator also has a bundle named m3creator
    /// below.
    /// </summary>
    public const string PATH_TO_SPECIAL_EVENTS = "SpecialEvents";
    public const string PATH_TO_M3CREATOR = "M3Creator";

    // path to streaming assets bundles folder
    public const string PATH_TO_STREAMING_ASSETS_BUNDLES = "Bundles";

    /// <summary>
    /// Ends in a slash like the booster folder, so a sprite name can be appended directly.
    /// </summary>
    public const string PATH_TO_BANK_ASSETS = "UI/BankSprites/";

    public const string PATH_TO_PROGRESS_FIXES = "ProgressFixes";

    /// <summary>
    /// Match-3 audio folder, a sibling of the Audio/UI folder above.
    /// </summary>
    public const string PATH_TO_MATCH3_AUDIO_RESOURCES = "Audio/Match3";

    public const string PATH_TO_FONT_TEXTURE_LOADER_ASSET = "FontTextureLoader";

    /// <summary>
    /// These are full project paths rooted at Assets, unlike the short folder names above. The
    /// location and character paths end in a slash but the resource and settings paths do not, so
    /// joining code must treat them differently.
    /// </summary>
    public const string PATH_TO_LOCATION_BUNDLES = "Assets/Prefabs/Locations/";
    public const string PATH_TO_RESOURCES_BUNDLES = "Assets/Prefabs/ResBundles";
    public const string PATH_TO_SETTINGS_BUNDLES = "Assets/SettingsBundles";
    public const string PATH_TO_LOCATION_CHARACTERS_BUNDLES = "Assets/Prefabs/CharacterBundles/LocationCharacters/";

    // file extension
    public const string FILE_EXTENSION_PNG = "png";
    /// <summary>
    /// Extensions carry no leading dot, so a path adds one when joining them. For example, a name
    /// plus "." plus FILE_EXTENSION_JSON gives name.json.
    /// </summary>
    public const string FILE_EXTENSION_PREFAB = "prefab";
    public const string FILE_EXTENSION_XML = "xml";
    public const string FILE_EXTENSION_ASSET = "asset";
    public const string FILE_EXTENSION_JSON = "json";

    // bundles name on file system
    public const string COMMON_RESOURCES_BUNDLE_NAME = "commonresources";
    /// <summary>
    /// All bundle names are lowercase. The settings bundle name matches the literal that
    /// SocialServices uses to load AchievementsSettings.
    /// </summary>
    public const string COMMON_SETTINGS_BUNDLE_NAME = "settings";
    public const string COMMON_UI_BUNDLE_NAME = "uibundle";
    public const string COMMON_M3CREATOR_BUNDLE_NAME = "m3creator";

    public const string COMMON_AUDIO_BUNLDE_NAME = "audioresources";
    public const string COMMON_FONTS_BUNDLE_NAME = "fonts";
    public const string COMMON_LOCATION_BUNDLE_NAME = "location_all";
    public const string COMMON_LOCATION_PLANTATION_BUNDLE_NAME = "location_plantation";
    public const string COMMON_TOURNAMENTS_BUNDLE_NAME = "tournaments";
    public const string DIALOGUES_BUNDLE_NAME = "dialogues";
    public const string COMMON_LOCATION_WITHOUT_TUTOR = "location_2_3_4_5_6_7";
    public const string COMMON_MATCH3_LEVELS_BUNDLE_NAME = "match3_levels";
    public const string COMMON_LOCALIZATION_BUNDLE_NAME = "localization";
    public const string COMMON_SETTINGS_AB_BUNDLE_NAME = "settings_ab";

    /// <summary>
    /// Folder name for asset bundles, distinct from the Bundles streaming-assets folder above.
    /// </summary>
    public const string PATH_TO_ASSETS_BUNDLES_FOLDER = "AssetBundles";

    public const string FILE_PATH_MAILS = "mails";
    /// <summary>
    /// A verbatim string with only forward slashes, so it holds the same text a regular literal
    /// would.
    /// </summary>
    public const string FILE_MATCH3_LEVELS = @"Levels/Match3Levels";

    /// <summary>
    /// Format path filled with a sheet name. For example, LOCALIZATION_SHEET_COMMON gives
    /// Assets/Localization/Resources/Common.xml.
    /// </summary>
    public const string PATH_TO_LOCALIZATION_XML = "Assets/Localization/Resources/{0}.xml";
    /// <summary>
    /// Sheet names substituted into the localization path above, one XML file each.
    /// </summary>
    public const string LOCALIZATION_SHEET_COMMON = "Common";
    public const string LOCALIZATION_SHEET_QUESTS = "Quests";
    public const string LOCALIZATION_SHEET_DIALOGUES = "Dialogues";
    public const string LOCALIZATION_SHEET_MAILS = "Mails";
    public const string LOCALIZATION_SHEET_JOURNAL = "Journal";
    public const string LOCALIZATION_SHEET_NOTIFICATIONS = "Notifications";
    public const string LOCALIZATION_SHEET_PHRASES = "Phrases";
    public const string LOCALIZATION_SHEET_BUILDINGS = "Buildings";
    public const string LOCALIZATION_SHEET_MATCH3 = "Match3";
    public const string LOCALIZATION_SHEET_FACEBOOK = "Facebook";
    public const string LOCALIZATION_SHEET_FUE = "FUE";
    public const string LOCALIZATION_SHEET_SPECIAL_OFFERS = "SpecialOffers";
    public const string LOCALIZATION_SHEET_PREDEFINED = "Predefined";
    
    /// <summary>
    /// Two more sheet names for the same localization path format.
    /// </summary>
    public const string LOCALIZATION_SHEET_TOURNAMENTS = "Tournaments";
    public const string LOCALIZATION_SHEET_COLLECTIONS = "Collections";

    public const string LOCALIZATION_SERVICE_KEY_PLURAL_FORMS = "plural_forms";
    public const string LOCALIZATION_SERVICE_KEY_INPUT_FILTER = "input_filter";

    public const string LATIN_INPUT_FILTER = "latin";

    public const string BUILDINGS_ROOT_GAMEOBJECT_NAME = "Locations";

    public const int CELL_SIZE_HISTORICAL_PHOTO = 128;

    public const float BUILDING_START_PRESS_DURATION = 0.2f;
    public const float BUILDING_END_PRESS_DURATION = 0.95f;
    
    /// <summary>
    /// 3600 equals 60 times SEC_IN_MINUTE, so the two stay consistent in conversions. For example,
    /// 7200 seconds divided by SEC_IN_HOUR is 2 hours.
    /// </summary>
    public const int SEC_IN_HOUR = 3600;
    public const int SEC_IN_MINUTE = 60;

    /// <summary>
    /// The two mute keys share a PlayerPrefs. prefix, while the last-save key below has none.
    /// Changing any of these strings means a value stored under the old string is no longer found.
    /// </summary>
    public const string PLAYER_PREFS_MUTE_MUSIC = "PlayerPrefs.MuteMusic";
    public const string PLAYER_PREFS_MUTE_SOUND = "PlayerPrefs.MuteSound";

    public const string PLAYER_PREFS_LAST_SAVE_DATE = "last_save_date";

    public const string USER_INPUT_NAME = "name";

    /// <summary>
    /// External store, social and legal links and the support mail address, kept as plain strings.
    /// </summary>
    public const string LINK_RATE_US_GOOGLE_PLAY = "https://play.google.com/store/apps/details?id=com.example.game";
    public const string LINK_RATE_US_APP_STORE = "https://itunes.apple.com/us/app/example-game/id0000000000";
    public const string LINK_FACEBOOK = "https://www.facebook.com/ExampleGamePage/";
    public const string FACEBOOK_GROUP_ID = "000000000000000";
    public const string LINK_YOUTUBE = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/";
    public const string LINK_INSTAGRAM = "https://www.instagram.com/example_game/";
    public const string LINK_TWITTER = "https://twitter.com/example_game/";
    public const string LINK_PRIVACY_POLICY = "https://www.studio.example/privacypolicy";
    public const string LINK_TERMS_OF_CONDITIONS = "https://www.studio.example/terms";
    public const string FACEBOOK_APP_LINKS_URL = @"https://fb.me/0000000000000000";
    public const string MAIL_ISSUE_REPORT = "support@studio.example";

    /// <summary>
    /// UI audio clip names; the get-task clip is the task clip name with a _get suffix.
    /// </summary>
    public const string UI_AUDIO_CLIP_NAME_TASK = "ui_task";
    public const string UI_AUDIO_CLIP_NAME_GET_TASK = "ui_task_get";

    // analytics item constants
    public const string ANALYTICS_ITEM_POWER_UP = "Booster.{0}";
    /// <summary>
    /// ANALYTICS_ITEM_POWER_UP above and the turns-refill and special-offer names below take a {0}
    /// argument. For example, formatting ANALYTICS_ITEM_POWER_UP with X gives Booster.X, while the
    /// lives-refill, lightning and lizard names are used as they are.
    /// </summary>
    public const string ANALYTICS_ITEM_LIVES_REFILL = "LivesRefill";
    public const string ANALYTICS_ITEM_TURNS_REFILL = "TurnsRefill.{0}";
    public const string ANALYTICS_ITEM_LIGHTNING = "Lightning";
    public const string ANALYTICS_ITEM_RETURN_LIZARD = "ReturnLizard";
    public const string ANALYTICS_ITEM_SPECIAL_OFFER = "SpecialOffer.{0}";

    public const string QUEST_CHAPTER_TRAINING = "training";

    // Social media requests constants
    #region

    public const string FB_REQUEST_DATA_INVITE = "inv";

    public const string PP = "PLACEHOLDER_KEY1";
    public const string PP2 = "PLACEHOLDER_KEY2";
    public const string UNAUTHORIZED_SESSION = "UNAUTH";
    public const long SESSION_DISCONNECT_TIME = 600000;
    public const float LOGIN_TIMEOUT = 2.3f;
    public const float SECOND_LOGIN_TIMEOUT = 7.5f;
    
    public const string SESSIONS_HISTORY_KEY = "SESSIONS_HISTORY";
    public const string FIRST_DEVICE_ID = "fdid";
    #endregion

    // push notifications constants
    public const string PN_PARAM_NAME_REWARD = "reward_token";
    public const string PN_DEFAULT_REWARD_KEY = "default";
    /// <summary>
    /// Names of the flying-effect settings for boosters, coins and infinite lives.
    /// </summary>
    public const string BOOSTERS_FLYING_SETTINGS = "BoostersFlyingSettings";
    public const string COINS_FLYING_SETTINGS = "CoinsFlyingSettings";
    public const string INFINITE_LIVES_FLYING_SETTINGS = "InfiniteLivesFlyingSettings";
    /// <summary>
    /// Each call reads the environment from GeneralSettings again. Staging and Production get an s_
    /// or p_ prefix, and any other environment gets the bare key; for example, Production gives
    /// p_game_id.
    /// </summary>
    public static string GetKeyGameId()
    {
        switch (ResourceManager.GetGeneralSettings().environment)
        {
            case GeneralSettings.Environment.Staging:
                return "s_game_id";
            case GeneralSettings.Environment.Production:
                return "p_game_id";
            default:
                return "game_id";
        }
    }

    /// <summary>
    /// Same environment prefixing as GetKeyGameId, so each environment uses its own token key name;
    /// for example, Staging gives s_game_token.
    /// </summary>
    public static string GetKeyGameToken()
    {
        switch (ResourceManager.GetGeneralSettings().environment)
        {
            case GeneralSettings.Environment.Staging:
                return "s_game_token";
            case GeneralSettings.Environment.Production:
                return "p_game_token";
            default:
                return "game_token";
        }
    }

    /// <summary>
    /// Same prefix rule for the fake device id key. The default case covers every environment other
    /// than Staging and Production.
    /// </summary>
    public static string GetKeyGameFakeDeviceId()
    {
        switch (ResourceManager.GetGeneralSettings().environment)
        {
            case GeneralSettings.Environment.Staging:
                return "s_fake_device_id";
            case GeneralSettings.Environment.Production:
                return "p_fake_device_id";
            default:
                return "fake_device_id";
        }
    }
}
