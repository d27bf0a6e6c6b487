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
}
