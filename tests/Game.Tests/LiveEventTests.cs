using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// The special events the server stand-in serves (labrador, line, piggy bank), what they pay and show, and the
// Christmas currency, reached with taps from the garden.
public class LiveEventTests
{
    private static GameController Game => GameController.Instance;

    private static SpecialEventItem Event(string id) => Game.SpecialEvents.GetSpecialItemById(id);

    private static int Coins => Game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

    [Theory]
    [InlineData("Labrador", "LabradorMainDialogValentinesDay", "Valentine's Day with the Labrador")]
    [InlineData("LineEvent", "DetailRewardDialogForEvent", "The line event")]
    [InlineData("PiggyBank", "PiggyBankDialog", "Piggy bank")]
    public void EachEventShowsItsIconWhoseTapOpensItsDialog(string icon, string dialog, string title)
    {
        using var user = new User();
        Assert.True(user.Until(() => user.Look().Contains("[" + icon + "]")));

        user.Tap(icon);
        string screen = user.Look();
        user.Tap(dialog + "/Close");
        user.Wait(1);

        Assert.Contains("\"" + title + "\"", screen);
        Assert.Null(ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(dialog));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelPaysTheLabradorsPackAndCountsForEachEventWhoseWindowsAndDialogsShowIt()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("line").IsAvailable() && Event("labrador").IsAvailable() && Event("piggybank").IsAvailable()));

        user.StartLevel();
        user.WinLevelByDev();
        int coins = Coins;
        // The journal comes first after a won level.
        user.ContinueToGarden();
        string labrador = user.Look();
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        string line = user.Look();
        user.Tap("LineEventWindow/Reward1");
        user.Wait(1);
        string detail = user.Look();
        user.Tap("DetailRewardDialog/Close");
        user.Tap("LineEventWindow/Close");
        user.Wait(1);
        user.Tap("StreakProgressWindow/Close");
        user.Wait(1);
        List<string> screens = user.LookAtEvents();

        Assert.Contains("\"Valentine's Day with the Labrador\"", labrador);
        // Level 1's pack, 50 coins.
        Assert.Equal(1, Event("labrador").GetPart<RewardPart>().LasLevelGift);
        Assert.Equal(coins + 50, Coins);
        // The line's level label shows the one level won; its first chest (100 coins) waits at 3.
        Assert.Contains("\"The line event\" \"1\" \"3\" \"6\"", line);
        Assert.Equal(1, Event("line").GetPart<LineEventPart>().ProgressLevels);
        Assert.Contains("\"100\"", detail);
        Assert.Equal(1, Event("piggybank").GetPart<RewardForNLevelsPart>().Progress);
        Assert.False(UIMainController.Instance.GetWindow<UILineEventWindow>("LineEventWindow").IsWindowVisible());
        // Each event's dialog shows it: the Labrador's packs paid up to level 1 of 8; the line's one level toward its chests; the bank's one level of 10.
        Assert.Contains("\"1/8\" \"50\" \"50\" \"50\" \"2X\" \"200\"", screens[0]);
        Assert.Contains("\"1/6\" \"100\" \"300\"", screens[1]);
        Assert.Contains("\"1/10\" \"1000\"", screens[2]);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelThatReachesTheLinesChestPaysItsCoins()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("line").IsAvailable()));
        // The line is one level short of its first chest.
        StorageController.Instance.Progress.Match3Level = 3;
        var line = Event("line").GetPart<LineEventPart>();
        line.SetupProgres(2);

        user.StartLevel();
        user.WinLevelByDev();
        int coins = Coins;
        user.ContinueToGarden();
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        string screen = user.Look();
        user.Wait(5);
        user.Tap("LineEventWindow/Close");
        user.Wait(1);

        // The reward panel shows the chest's coins, and the HUD what the save holds.
        Assert.Contains("\"The line event\" \"3\" \"3\" \"6\" \"100\"", screen);
        Assert.Equal(3, line.ProgressLevels);
        // The first chest's 100 coins, beside the Labrador's 50 for the level.
        Assert.Equal(coins + 100 + 50, Coins);
        Assert.Equal(Coins.ToString(), UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").coinsCountTextElement.text);
        Assert.Null(line.GetPendingReward());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheEventWithACurrencyShowsTheChristmasCounterOnTheHud()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("labrador").IsAvailable()));
        Assert.True(Event("labrador").HasPart<CurrencyPart>());

        // The event's part turns its currency on from the save, once the event's server settings were saved there.
        user.Restart();
        var counter = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").CCUpdater;
        Assert.True(user.Until(() => counter.ThisObject.activeInHierarchy));

        Assert.Equal(CrossCurrency.Christmas, counter.Currency);
        Assert.True(Game.CurrencyGetter.IsAvaliable(CrossCurrency.Christmas));
        Assert.Equal("0", counter.transform.Find("Value").GetComponent<TMPro.TMP_Text>().text);
        Assert.Empty(user.Exceptions);
    }
}
