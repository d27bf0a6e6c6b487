/*
 * Checks the engine services the game rests on: bundle loading and versions, scene switching,
 * settings from resources, localization and plurals, time and date text, and the encrypted save
 * file. Most tests call EngineLoop.Reset first. The loaders, ResourceManager and Language are
 * static or singletons, and their state would otherwise carry over from another test. Tests then
 * drive frames with EngineLoop.Run or Step, because loading only finishes as frames pass. Tests
 * that change the language or the data path restore them in a finally block for the same reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Core;
using EncryptStringSample;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests
{
    [Fact]
    public void InitialBundlesLoadOneAfterAnotherThenTheirAssetsAreRead()
    {
        EngineLoop.Reset();
        var loader = new InitialBundlesLoader();
        bool? result = null;

        loader.LoadInitialBundles(() => { }, x => result = x);
        var bundles = AssetBundlesLoader.Instance;
        // Before any frame has run, no bundle is loaded, so the quests asset is not yet available.
        Assert.Null(bundles.GetSettingsXMLAsset(null, "quests"));
        // Three frames are not enough for the whole chain, which shows the bundles load one after
        // another rather than in one frame; the completion callback has not fired yet.
        EngineLoop.Run(3);
        Assert.Null(result);
        EngineLoop.Run(10);

        Assert.True(result);
        Assert.True(loader.IsBundlesLoaded);
        Assert.Equal(1f, loader.GetProgressValue());
        foreach (string name in new[] { "commonresources", "settings", "uibundle", "audioresources", "match3_levels", "localization" })
        {
            Assert.True(bundles.IsAssetBundleLoaded(name), name);
        }
        Assert.StartsWith("<?xml", bundles.GetSettingsXMLAsset(null, "quests").text);
        // The lookup by settings name and the lookup by bundle path return the same TextAsset
        // instance, so both read from the one loaded bundle.
        Assert.Same(bundles.GetSettingsXMLAsset(null, "quests"), bundles.GetBundleAsset<TextAsset>("settings", "Assets/quests.xml"));
        // An unknown asset name yields null instead of throwing.
        Assert.Null(bundles.GetBundleAssetByName<TextAsset>("settings", "no_such_asset", true));
    }

    [Theory]
    [InlineData(1, 2, true)]
    [InlineData(2, 2, false)]
    [InlineData(0, 0, false)]
    public void BuiltInBundlesNewerThanTheServerListMarkItOutdated(int server, int builtIn, bool outdated)
    {
        EngineLoop.Reset();
        var bundles = AssetBundlesLoader.Instance;
        // A server value of zero stands for no server entry at all, which leaves only the built-in
        // params.
        if (server > 0)
        {
            bundles.AddBundleParams(new BundleParams { name = "settings", fullVersion = server });
        }
        bundles.AddStreamingAssetsParams(new BundleParams { name = "settings", fullVersion = builtIn });

        // Outdated means the built-in version exceeds the server's: 2 over 1 is outdated, equal
        // versions are not, and with no server entry nothing is.
        Assert.Equal(outdated, bundles.IsServerBundlesOutdated());
        // The server's version wins when present, otherwise the built-in one is used; a bundle
        // with neither reports 0.
        Assert.Equal(server > 0 ? server : builtIn, bundles.GetBundleFullVersion("settings"));
        Assert.Equal(0, bundles.GetBundleFullVersion("uibundle"));
    }

    [Fact]
    public void SceneChangesReachListenersOnceLoadedAndALoadUnderWayIsNotInterrupted()
    {
        new User();
        var game = GameController.Instance;
        var changes = new List<string>();
        string first = SceneLoader.Instance.CurrentSceneName;
        SceneLoader.Instance.OnSceneChanged += (from, to) => changes.Add(from + ">" + to);
        bool loaded = false;

        // The first load starts. The second, issued before the first finishes, is dropped rather
        // than replacing it, as the two recorded changes at the end prove.
        SceneLoader.Instance.Load(GameConstants.MATCH3_SCENE, () => loaded = true, false);
        SceneLoader.Instance.Load(GameConstants.GARDEN_SCENE, null, false);
        Assert.False(loaded);
        // Scene loads complete over frames, so the callback and the match-3 flag only change after
        // frames run.
        EngineLoop.Run(3);
        Assert.True(loaded && game.isMatch3Mode);
        Assert.Equal(GameConstants.MATCH3_SCENE, SceneManager.GetActiveScene().name);
        SceneLoader.Instance.LoadGardenScene();
        EngineLoop.Run(3);

        Assert.False(game.isMatch3Mode);
        // Each change reaches the listener once, written as from>to, and the dropped garden
        // request left no entry.
        Assert.Equal(new[] { first + ">Match3Scene", "Match3Scene>GardenScene" }, changes);
    }

    [Fact]
    public void SettingsComeFromResourcesOnceAndChangesMadeToThemStay()
    {
        EngineLoop.Reset();
        var settings = ResourceManager.GetGeneralSettings();
        // The keyChainKey value confirms that the real asset was read from resources.
        Assert.Equal("game_keychain", settings.keyChainKey);

        // The flag is flipped on the returned object and read back through a new call, so the call
        // must hand back the cached instance rather than a fresh copy.
        settings.DebugMode = !settings.DebugMode;
        Assert.Equal(settings.DebugMode, ResourceManager.GetGeneralSettings().DebugMode);
        Assert.Same(ResourceManager.GetGameSettings(), ResourceManager.GetResource<GameSettings>("GameSettings", null));
        // A missing path gives null even when the second argument names an existing resource.
        Assert.Null(ResourceManager.GetResource<GameSettings>("Missing", "GameSettings"));
    }

    [Fact]
    public void TextsComeFromTheLanguageFilesWithEnglishForAMissingLanguage()
    {
        EngineLoop.Reset();
        try
        {
            Language.SwitchLanguage(LanguageCode.DE);

            // DE has no texts of its own here, so the English value is returned.
            Assert.Equal("Player", Language.Get("PlayerNameDefault"));
            Assert.Equal("Privacy Policy", Language.Get("PrivacyPolicy.LinkWord.NewUser", "Common"));
            // A key found nowhere comes back as the key itself.
            Assert.Equal("No.Such.Key", Language.Get("No.Such.Key", "Predefined"));
            Assert.False(Language.Has("No.Such.Key", "Common"));
            // Switching also stores the language code in PlayerPrefs under "Language".
            Assert.Equal("DE", PlayerPrefs.GetString("Language"));
        }
        finally
        {
            // Language is global state; restoring English keeps later tests on the default.
            Language.SwitchLanguage(LanguageCode.EN);
        }
    }

    [Theory]
    [InlineData(LanguageCode.EN, 1, "Infinite lives for 1 minute!")]
    [InlineData(LanguageCode.EN, 21, "Infinite lives for 21 minutes!")]
    [InlineData(LanguageCode.RU, 21, "Infinite lives for 21 minute!")]
    [InlineData(LanguageCode.RU, 11, "Infinite lives: 11 min.")]
    [InlineData(LanguageCode.JA, 1, "Infinite lives for 1 minutes!")]
    public void PluralFormFollowsTheLanguageAndFallsBackToTheBareKey(LanguageCode language, int count, string text)
    {
        EngineLoop.Reset();
        try
        {
            Language.SwitchLanguage(language);
            // English uses the singular for 1 and the plural for 21. Russian picks its form by
            // count, so 21 and 11 land on different texts. JA has no forms and gets the bare key's
            // text.
            Assert.Equal(text, LocalizationUtils.GetPluralizedFormat("FUE.InfiniteLives", "FUE", count));
        }
        finally
        {
            Language.SwitchLanguage(LanguageCode.EN);
        }
    }

    [Theory]
    [InlineData(0, "00:00:00")]
    [InlineData(3661, "01:01:01")]
    [InlineData(86399, "23:59:59")]
    [InlineData(90061, "1d 01:01:01")]
    [InlineData(-5, "00:00:00")]
    public void TimerTextShowsDaysOnlyWhenThereAreAny(int seconds, string text)
    {
        // Worked case: 90061 is 86400 plus 3661, one day and 1h 1m 1s, so the day prefix appears.
        // 86399 stays under a day, and negative input shows zeros.
        Assert.Equal(text, TextUtils.SecondsToText(seconds));
    }

    [Theory]
    [InlineData("2020-01-02T03:04:05Z", 1577934245)]
    [InlineData("2020-01-02 03:04:05", 1577934245)]
    [InlineData("2020-01-02T05:04:05+02:00", 1577934245)]
    [InlineData("", 0)]
    [InlineData("soon", 0)]
    public void ServerDatesReadAsUnixTimeInUtc(string date, int unixTime)
    {
        // A trailing Z, no zone at all, and a +02:00 offset two hours ahead all give the same
        // instant, so text without a zone is taken as UTC. Empty or unparsable text gives 0.
        Assert.Equal(unixTime, DateTimeUtils.ParceDateString(date));
        // Converting to local time and back must land on the same number, so DateTimeToUnixTime
        // undoes the local offset.
        Assert.Equal(unixTime, DateTimeUtils.DateTimeToUnixTime(DateTimeUtils.UnixTimeToDateTime(unixTime).ToLocalTime()));
    }

    [Theory]
    [InlineData(20200102, "2020-01-02")]
    [InlineData(20201302, null)]
    [InlineData(0, null)]
    public void NumberDatesReadAsYearMonthDay(int number, string date)
    {
        // The number is read as yyyymmdd; month 13 or zero is invalid and gives DateTime.MinValue.
        Assert.Equal(date == null ? DateTime.MinValue : DateTime.Parse(date), DateTimeUtils.ParseIntDate(number));
    }

    [Fact]
    public void SaveFileIsEncryptedAndReadsBackOnlyWhenWhole()
    {
        EngineLoop.Reset();
        string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Pointing GAME_DATA_PATH at a fresh temp folder keeps the save out of the real data path;
        // the old value is restored in finally.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        try
        {
            var saves = new SavesData();
            saves.Fix();
            saves.Progress.UINotifications = 21;

            // A separate LocalStorage instance reads back what another one wrote, so nothing is
            // kept only in memory.
            new LocalStorage().SaveUserProgress(saves);
            string file = Path.Combine(folder, "datamp.json");
            byte[] bytes = File.ReadAllBytes(file);
            Assert.Equal(21, new LocalStorage().GetLocalSaves().Progress.UINotifications);
            int count;
            byte[] plain = StringCipher.Decrypt(bytes, "<save-progress-key>", out count);
            // The decrypted bytes differ from the file's, which shows the file is not stored as
            // plain text.
            Assert.NotEqual(plain.AsSpan(0, count).ToArray(), bytes);

            // Cutting off the last byte leaves a damaged file, and loading it must then return
            // null rather than partial progress.
            File.WriteAllBytes(file, bytes.AsSpan(0, bytes.Length - 1).ToArray());
            Assert.Null(new LocalStorage().GetLocalSaves());
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        }
    }
}
