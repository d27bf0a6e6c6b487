/// <summary>
/// Shared game constants: asset paths, two save serializer version numbers, scene names and a few
/// fixed text keys. Each PATH_TO_ value is a bare file name with no folder or extension. A paired
/// _BUNDLES constant, where present, spells out the full project path of a file with the same name
/// under Assets/Resources, including its .asset or .txt extension. The streaming-assets list has
/// only the full-path form, and many settings have only the bare form.
/// CURRENT_SAVE_SERIALIZER_VERSION_X is 3 and CURRENT_SAVE_SERIALIZER_VERSION is 2. The scene
/// names, "training", "NEXTDAY" and "Alice" are plain consts compiled into their callers, so
/// renaming a scene or chapter means updating the matching constant and rebuilding.
/// </summary>
public static class GameConstants
{
    public const string PATH_TO_CURRENCY_SETTINGS = "CurrencySettings";
    public const string PATH_TO_GENERAL_SETTINGS = "GeneralSettings";
    public const string PATH_TO_GAME_SETTINGS = "GameSettings";
    public const string PATH_TO_GAME_SETTINGS_BUNDLES = "Assets/Resources/GameSettings.asset";
    public const string PATH_TO_ANIMATION_SETTINGS = "AnimationSettings";
    public const string PATH_TO_ANALYTICS_SETTINGS = "AnalyticsSettings";
    public const string PATH_TO_ANALYTICS_SETTINGS_BUNDLES = "Assets/Resources/AnalyticsSettings.asset";
    public const string PATH_TO_STORE_PRODUCTS = "StoreProductsData";
    public const string PATH_TO_STORE_PRODUCTS_BUNDLES = "Assets/Resources/StoreProductsData.txt";
    public const string PATH_TO_SPECIAL_OFFERS_BUNDLES = "Assets/Resources/SpecialOffers.txt";
    public const string PATH_TO_LOCATION_ASSET_BUNDLES_SETTINGS = "LocationAssetBundlesSettings";
    public const string PATH_TO_ADS_SETTINGS = "AdsSettings";
    public const string PATH_TO_ADS_SETTINGS_BUNDLES = "Assets/Resources/AdsSettings.asset";
    public const string PATH_TO_FUE_SETTINGS = "FUESettings";
    public const string PATH_TO_ROULETTE_SETTINGS = "RouletteSettings";
    public const string PATH_TO_ROULETTE_ITEMS_COLLECTION = "RouletteItemsCollection";
    public const string PATH_TO_REMINDER_LOCAL_SETTINGS = "RemindersLocalSettings";
    public const string PATH_TO_REMINDER_LOCAL_SETTINGS_BUNDLES = "Assets/Resources/RemindersLocalSettings.asset";
    public const string PATH_TO_USER_FEEDBACK_SETTINGS = "UserFeedbackSettings";
    public const string PATH_TO_USER_FEEDBACK_SETTINGS_BUNDLES = "Assets/Resources/UserFeedbackSettings.asset";
    public const string PATH_TO_STREAMING_ASSETS_LIST = "Assets/Resources/StreamingAssetsBundleList.asset";
    public const string PATH_TO_TOURNAMENT_SETTINGS = "TournamentSettings";
    public const string PATH_TO_SCENE_SETTINGS = "SceneSettings";
    public const string PATH_TO_SCENE_SETTINGS_BUNDLES = "Assets/Resources/SceneSettings.asset";
    public const string PATH_TO_JOURNAL_SETTINGS = "JournalSettings";
    public const string PATH_TO_BUNDLES_LOAD_SETTINGS = "BundlesLoadSettings";
    public const string PATH_TO_ADDITIONAL_PRODUCTS_DATA = "AdditionalStoreProductsData";
    public const string PATH_TO_IAP_SETTINGS = "IAPSettings";
	public const string PATH_TO_MATCH3_SETTINGS = "Match3Settings";

    public const int CURRENT_SAVE_SERIALIZER_VERSION_X = 3;
    public const int CURRENT_SAVE_SERIALIZER_VERSION = 2;

    public const string START_SCENE = "GameStart";
    public const string MENU_SCENE = "MenuScene";
    public const string GARDEN_SCENE = "GardenScene";
    public const string DEMO_MATCH3_SCENE = "DemoMatch3";
    public const string MATCH3_SCENE = "Match3Scene";

    public const string TRAINING_CHAPTER_NAME = "training";

    public const string QUEST_NEXT_DAY_TRIGGER = "NEXTDAY";

    public const string MAIN_CHARACTER_NAME = "Alice";
}
