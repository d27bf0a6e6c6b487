using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using UnityEngine;
using Xunit;

// Analytics on every start, A/B levels, bundles that can fail and the currencies' events, from the Player's start.
public class Issue25Tests
{
    private static void Listen(List<string> log)
    {
        Application.logMessageReceived += (text, stackTrace, type) => log.Add(text);
    }

    // From the garden: the level window's Play, the tutorial's tap, and the painted board won with four swaps.
    private static void WinLevel(User user)
    {
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2f);
        user.Tap("Tap");
        for (int i = 0; i < 4 && !SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
            user.Drag(2, 0, 3, 0);
            user.Wait(3f);
        }
        user.Wait(10f);
    }

    [Fact]
    public void EveryStartLogsTheAnalyticsStartAndAWonLevelItsCompletion()
    {
        var log = new List<string>();
        using var user = new User(u => Listen(log));
        Assert.Contains("[AppsFlyer] startSDK", log);
        Assert.Contains(log, l => l.StartsWith("[DevToDev] Initialize"));
        Assert.DoesNotContain("DevToDev Analytics not working!", log);

        WinLevel(user);
        Assert.True(SessionAssistant.logic.IsFinished);
        Assert.Contains(log, l => l.StartsWith("[AppsFlyer] sendEvent af_level_achieved {af_level=1}"));
        Assert.Contains(log, l => l.StartsWith("[DevToDev] EndProgressionEvent"));
        Assert.Empty(user.Exceptions);

        log.Clear();
        user.Restart(u => Listen(log));
        Assert.Contains("[AppsFlyer] startSDK", log);
        Assert.DoesNotContain("DevToDev Analytics not working!", log);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ChristmasCurrencyLeavesTheFrendiesCountAlone()
    {
        using var user = new User();
        var game = GameController.Instance;
        game.CurrencyGetter.SetActiveCurrency(CrossCurrency.Christmas, true);
        string frendies = game.CurrencyGetter.GetCurrency(CrossCurrency.Frendies).ToString();

        game.CurrencyGetter.AddCurrency(CrossCurrency.Christmas, 7);
        user.Wait(0.5f);

        var hud = UIMainController.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI);
        Assert.Equal(7, game.CurrencyGetter.GetCurrency(CrossCurrency.Christmas));
        Assert.Equal("7", hud.CCUpdater.transform.Find("Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(frendies, hud.frendiesCounterTextElement.text);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void APlayerInAnABGroupPlaysItsLevel()
    {
        using var user = new User();
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 3;

        user.Tap("Play");
        Assert.Contains("\"15\"", user.Look());
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2f);

        // The server stand-in put the player in levels_b, whose level 3 asks 15 of each fruit.
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(3, LevelLoadController.CurrentLevel);
        Assert.Equal(15, LevelLoadController.Instance.currFieldData.goal1.count);
        Assert.Equal("levels_b", SessionAssistant.logic.ABLevelData.ABGroupName);
        Assert.Equal("levels_test", SessionAssistant.logic.ABLevelData.TestingId);
        Assert.Equal("levels_b", Assets.Scripts.Core.StorageController.Instance.SavesData.ABT.GroupName);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ABundleThatDoesNotExistFailsToEveryCallerAndTheCacheAnswersWhatWasLoaded()
    {
        using var user = new User();
        var loader = AssetBundlesLoader.Instance;
        var answers = new List<bool>();

        loader.LoadAssetBundle("no_such_bundle", true, answers.Add, BundleLoadType.Resources);
        loader.LoadAssetBundle("no_such_bundle", true, answers.Add, BundleLoadType.Resources);
        user.Wait(0.5f);

        Assert.Equal(new[] { false, false }, answers);
        Assert.False(loader.IsAssetBundleLoaded("no_such_bundle"));
        Assert.False(loader.IsBundleCached("no_such_bundle"));
        Assert.Null(loader.GetBundleAssetByName<ABSettings>("no_such_bundle", "levels_b", true));

        // A shipped bundle, loaded again by two callers at once, answers both; the initial ones are cached.
        answers.Clear();
        loader.UnloadAssetBundle("match3_levels", false);
        loader.LoadAssetBundle("match3_levels", true, answers.Add, BundleLoadType.Resources);
        loader.LoadAssetBundle("match3_levels", true, answers.Add, BundleLoadType.Resources);
        user.Wait(0.5f);
        Assert.Equal(new[] { true, true }, answers);
        Assert.NotNull(loader.GetBundleAssetByName<ABSettings>("match3_levels", "levels_b", true));
        Assert.All(new[] { "commonresources", "settings", "uibundle", "audioresources", "match3_levels", "localization" },
            b => Assert.True(loader.IsBundleCached(b)));
        Assert.Empty(user.Exceptions);
    }
}
