using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// What the special events pay and show, and the offer's price, reached with taps from the garden.
public class EventPayoutTests
{
    private static GameController Game => GameController.Instance;

    private static SpecialEventItem Event(string id) => Game.SpecialEvents.GetSpecialItemById(id);

    private static int Coins => Game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);

    private static bool IsOpen(string dialog) => ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(dialog) != null;

    // From the garden's Play: the level window's Play, then the level's cheat panel finishes it won; back in the garden.
    // Gives the coins held once the level's own coins were paid.
    private static int WinLevel(User user)
    {
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        Assert.True(user.Until(() => Game.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        user.Wait(2);
        user.Tap("Dev");
        user.Tap("Finish");
        Assert.True(user.Until(() => IsOpen("CompleteLevelDialog"), 30f));
        user.Wait(2);
        if (IsOpen("StreakCongratulationsDialog"))
        {
            user.Tap("StreakCongratulationsDialog/Close");
        }
        int coins = Coins;
        user.Tap("CompleteLevelDialog/Continue");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        return coins;
    }

    [Fact]
    public void AWonLevelThatReachesTheLinesChestPaysItsCoins()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("line").IsAvailable()));
        // The reward part shows the line's window for the level before the one won; the line is one level short of its first chest.
        StorageController.Instance.Progress.Match3Level = 2;
        var line = Event("line").GetPart<LineEventPart>();
        line.SetupProgres(2);

        int coins = WinLevel(user);
        user.Tap("Next");
        user.Tap("JournalDialog/Close");
        user.Wait(2);
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        string screen = user.Look();
        user.Wait(5);
        user.Tap("LineEventWindow/Close");
        user.Wait(1);

        Assert.Contains("\"The line event\"", screen);
        Assert.Equal(3, line.ProgressLevels);
        // The first chest's 100 coins, beside the Labrador's 50 for the level.
        Assert.Equal(coins + 100 + 50, Coins);
        Assert.Null(line.GetPendingReward());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelPaysTheLabradorsPackForThatLevel()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("labrador").IsAvailable()));
        // The reward part pays for the level before the one won: level 1's pack, 50 coins.
        StorageController.Instance.Progress.Match3Level = 2;

        int coins = WinLevel(user);
        user.Tap("Next");
        user.Tap("JournalDialog/Close");
        user.Wait(2);
        string screen = user.Look();
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        user.Tap("LineEventWindow/Close");
        user.Wait(2);

        Assert.Contains("\"Valentine's Day with the Labrador\"", screen);
        Assert.Equal(1, Event("labrador").GetPart<RewardPart>().LasLevelGift);
        Assert.Equal(coins + 50, Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void EachEventsDialogShowsItsProgressAndRewardsAfterAWonLevel()
    {
        using var user = new User();
        Assert.True(user.Until(() => Event("labrador").IsAvailable() && Event("line").IsAvailable() && Event("piggybank").IsAvailable()));
        StorageController.Instance.Progress.Match3Level = 2;

        WinLevel(user);
        user.Tap("Next");
        user.Tap("JournalDialog/Close");
        user.Wait(2);
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        user.Tap("LineEventWindow/Close");
        user.Wait(2);
        user.Tap("StreakProgressWindow/Close");
        user.Wait(1);
        var screens = new System.Collections.Generic.List<string>();
        foreach (var (icon, dialog) in new[] { ("Labrador", "LabradorMainDialogValentinesDay"), ("LineEvent", "DetailRewardDialogForEvent"), ("PiggyBank", "PiggyBankDialog") })
        {
            user.Tap(icon);
            screens.Add(user.Look());
            user.Tap(dialog + "/Close");
            user.Wait(1);
        }

        // The Labrador's packs paid up to level 1 of 8; the line's one level toward its chests; the bank's one level of 10.
        Assert.Contains("\"Valentine's Day with the Labrador\"", screens[0]);
        Assert.Contains("\"1/8\" \"50\" \"50\" \"50\" \"2X\" \"200\"", screens[0]);
        Assert.Contains("\"The line event\"", screens[1]);
        Assert.Contains("\"1/6\" \"100\" \"300\"", screens[1]);
        Assert.Contains("\"Piggy bank\"", screens[2]);
        Assert.Contains("\"1/10\" \"1000\"", screens[2]);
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

    [Fact]
    public void TheOfferInTheBankShowsItsProductsPrice()
    {
        using var user = new User();
        Assert.True(user.Until(() => Game.SpecialOffers.IsOffersReceived() && IapController.Instance.IsInitialized()));

        user.Tap("Coins");
        string screen = user.Look();

        Assert.Contains("\"2000 coins\" \"Twice the coins of a small pack\" \"1.99 USD\"", screen);
        Assert.Empty(user.Exceptions);
    }
}
