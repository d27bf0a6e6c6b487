/*
 * Each test starts the game through a fresh User, disposed at the end by using, and then acts on
 * it through taps, waits and direct calls to the game's singletons. It then checks the log lines,
 * stored state and on-screen text that result. Assertions on user.Log match whole lines or line
 * prefixes, so a change to the wording of a logged message breaks them. Every test ends by
 * requiring user.Exceptions to be empty, so any exception the run recorded fails it.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using UnityEngine;
using Xunit;

// Analytics on every start, A/B levels, bundles that can fail and the currencies' events, from the Player's start.
public class AnalyticsAndABTests
{
    [Fact]
    public void EveryStartLogsTheAnalyticsStartAndAWonLevelItsCompletion()
    {
        using var user = new User();
        Assert.Contains("[AppsFlyer] startSDK", user.Log);
        Assert.Contains(user.Log, l => l.StartsWith("[DevToDev] Initialize"));
        Assert.DoesNotContain("DevToDev Analytics not working!", user.Log);

        user.StartLevel();
        user.WinLevel();
        // The wait lets the win's analytics lines appear before the log is searched, and the lines
        // are matched only by prefix, so anything after the level field may vary.
        user.Wait(10f);
        Assert.Contains(user.Log, l => l.StartsWith("[AppsFlyer] sendEvent af_level_achieved {af_level=1}"));
        Assert.Contains(user.Log, l => l.StartsWith("[DevToDev] EndProgressionEvent"));
        Assert.Empty(user.Exceptions);

        // Clearing the log makes the next assertions see only lines written by the restart, so the
        // first start's startSDK line cannot satisfy them.
        user.Log.Clear();
        user.Restart();
        Assert.Contains("[AppsFlyer] startSDK", user.Log);
        Assert.DoesNotContain("DevToDev Analytics not working!", user.Log);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ChristmasCurrencyLeavesTheFrendiesCountAlone()
    {
        using var user = new User();
        var game = GameController.Instance;
        game.CurrencyGetter.SetActiveCurrency(CrossCurrency.Christmas, true);
        // The frendies text is captured before the Christmas coins are added, so the HUD showing
        // the same text afterwards proves the other currency did not write into the frendies
        // counter.
        string frendies = game.CurrencyGetter.GetCurrency(CrossCurrency.Frendies).ToString();

        game.CurrencyGetter.AddCurrency(CrossCurrency.Christmas, 7);
        // The half-second wait gives the HUD counters time to refresh before their text is read.
        user.Wait(0.5f);

        var hud = UIMainController.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI);
        Assert.Equal(7, game.CurrencyGetter.GetCurrency(CrossCurrency.Christmas));
        // The Christmas counter's text comes from its child named Value; if that child is renamed,
        // Find gives null and GetComponent throws a NullReferenceException.
        Assert.Equal("7", hud.CCUpdater.transform.Find("Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(frendies, hud.frendiesCounterTextElement.text);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void APlayerInAnABGroupPlaysItsLevel()
    {
        using var user = new User();
        // The level is set in storage before any tap, so the dialog opened by Play reads level 3.
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 3;

        user.Tap("Play");
        // The quotes make this match a whole shown value, so a text such as 150 does not pass for
        // 15.
        Assert.Contains("\"15\"", user.Look());
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2f);

        // The server stand-in put the player in levels_b, whose level 3 asks 15 of each fruit.
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(3, LevelLoadController.CurrentLevel);
        Assert.Equal(15, LevelLoadController.Instance.currFieldData.goal1.count);
        // Both the session's A/B data and the saved ABT group must name levels_b, so the group
        // chosen in this run is also the one saved.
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

        // Both requests for the missing bundle are made before any wait, so both callbacks are
        // pending at once, and each must still get its own answer.
        loader.LoadAssetBundle("no_such_bundle", true, answers.Add, BundleLoadType.Resources);
        loader.LoadAssetBundle("no_such_bundle", true, answers.Add, BundleLoadType.Resources);
        user.Wait(0.5f);

        // Equality with exactly two false values means each caller got one answer and no caller
        // was answered twice.
        Assert.Equal(new[] { false, false }, answers);
        Assert.False(loader.IsAssetBundleLoaded("no_such_bundle"));
        Assert.False(loader.IsBundleCached("no_such_bundle"));
        Assert.Null(loader.GetBundleAssetByName<ABSettings>("no_such_bundle", "levels_b", true));

        // A shipped bundle, loaded again by two callers at once, answers both; the initial ones are cached.
        answers.Clear();
        // Unloading first makes the next two calls load match3_levels again rather than answer
        // from what is already loaded.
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
