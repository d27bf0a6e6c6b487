/*
 * Every getter passes through the private Load, which calls Resources.Load with a path relative to
 * a Resources folder. The settings getters take their paths from GameConstants, a few use fixed
 * names, and the generic getters build the path from a folder and a name. Resources.Load returns
 * null when nothing of type T is found at the path, so callers get null rather than an exception
 * for a missing or mistyped asset and must check it themselves.
 */
using Assets.Scripts.Core.Currency;
using Assets.Scripts.Settings;
using UnityEngine;

/// <summary>
/// The game's settings and prefabs, loaded through Resources (which keeps each loaded asset) by the
/// names in GameConstants.
/// </summary>
public static class ResourceManager
{
    public static GeneralSettings GetGeneralSettings()
    {
        return Load<GeneralSettings>(GameConstants.PATH_TO_GENERAL_SETTINGS);
    }

    public static GameSettings GetGameSettings()
    {
        return Load<GameSettings>(GameConstants.PATH_TO_GAME_SETTINGS);
    }

    public static SceneSettings GetSceneSettings()
    {
        return Load<SceneSettings>(GameConstants.PATH_TO_SCENE_SETTINGS);
    }

    public static TournamentSettings GetTournamentSettings()
    {
        return Load<TournamentSettings>(GameConstants.PATH_TO_TOURNAMENT_SETTINGS);
    }

    public static AnalyticsSettings GetAnalyticsSettings()
    {
        return Load<AnalyticsSettings>(GameConstants.PATH_TO_ANALYTICS_SETTINGS);
    }

    public static AdsSettings GetAdsSettings()
    {
        return Load<AdsSettings>(GameConstants.PATH_TO_ADS_SETTINGS);
    }

    public static RouletteSettingsAsset GetRouletteSettings()
    {
        return Load<RouletteSettingsAsset>(GameConstants.PATH_TO_ROULETTE_SETTINGS);
    }

    public static RouletteItemsCollection GetRouletteItemsCollections()
    {
        return Load<RouletteItemsCollection>(GameConstants.PATH_TO_ROULETTE_ITEMS_COLLECTION);
    }

    public static JournalSettings GetJournalSettings()
    {
        return Load<JournalSettings>(GameConstants.PATH_TO_JOURNAL_SETTINGS);
    }

    public static UsersFeedbackSettings GetUserFeedbackSettings()
    {
        return Load<UsersFeedbackSettings>(GameConstants.PATH_TO_USER_FEEDBACK_SETTINGS);
    }

    public static BundlesLoadSettings GetBundlesLoadSettings()
    {
        return Load<BundlesLoadSettings>(GameConstants.PATH_TO_BUNDLES_LOAD_SETTINGS);
    }

    public static Match3Settings GetMatch3Settings()
    {
        return Load<Match3Settings>(GameConstants.PATH_TO_MATCH3_SETTINGS);
    }

    public static CurrencySettings GetCurrencySettings()
    {
        return Load<CurrencySettings>(GameConstants.PATH_TO_CURRENCY_SETTINGS);
    }

    public static TextAsset GetProductData()
    {
        return Load<TextAsset>(GameConstants.PATH_TO_STORE_PRODUCTS);
    }

    /// <summary>
    /// This getter and the three below use fixed names instead of GameConstants, so renaming one of
    /// these assets means changing the string here.
    /// </summary>
    public static ProfileSettings GetProfileSettings()
    {
        return Load<ProfileSettings>("ProfileSettings");
    }

    public static SocialSettings GetSocialSettings()
    {
        return Load<SocialSettings>("SocialSettings");
    }

    public static FontTexturesLoader GetFontTextureLoader()
    {
        return Load<FontTexturesLoader>("FontTexturesLoader");
    }

    public static InviteLinkLocalizationController GetInviteLinkLocalizationController()
    {
        return Load<InviteLinkLocalizationController>("InviteLinkLocalizationController");
    }

    public static GameObject GetNavigationPoints()
    {
        // Returns the prefab asset itself, not a scene instance; a caller must Instantiate it to
        // place it in a scene.
        return Load<GameObject>("NavigationPoints");
    }

    public static ScriptableWaypointSystem GetScriptableNavigationPoints()
    {
        return Load<ScriptableWaypointSystem>("ScriptableWaypoints");
    }

    /// <summary>
    /// An asset of the locations (characters, quest icons) by its name, from Resources/LocationAssets.
    /// </summary>
    public static T GetLocationAssetByName<T>(string name) where T : Object
    {
        // For example, the name "Hero" gives the path "LocationAssets/Hero".
        return Load<T>("LocationAssets/" + name);
    }

    /// <summary>
    /// The extension names the asset's file; Resources finds it by folder and name alone.
    /// </summary>
    public static T GetLocationAsset<T>(string folder, string name, string extension) where T : Object
    {
        return GetResource<T>(folder, name);
    }

    /// <summary>
    /// An asset that a reference gives by its path under Resources.
    /// </summary>
    public static T GetAssetByReference<T>(string path) where T : Object
    {
        // Passes the path through unchanged, the same as the one-argument GetResource.
        return Load<T>(path);
    }

    public static T GetResource<T>(string path) where T : Object
    {
        return Load<T>(path);
    }

    public static T GetResource<T>(string folder, string name) where T : Object
    {
        // A null or empty name loads the folder path itself as the asset; otherwise folder
        // "UI/Skins" and name "Oak" give "UI/Skins/Oak".
        return Load<T>(string.IsNullOrEmpty(name) ? folder : folder + "/" + name);
    }

    private static T Load<T>(string path) where T : Object
    {
        // The path takes no file extension, and a type mismatch at an existing path also yields
        // null.
        return Resources.Load<T>(path);
    }
}
