using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Xunit;
using Xunit.Abstractions;

// The daily bonus at the start, and the roulette spun from its screen.
public class DailyBonusAndRouletteTests
{
    private readonly ITestOutputHelper _out;

    public DailyBonusAndRouletteTests(ITestOutputHelper output)
    {
        _out = output;
    }

    // A device whose save is at that match-3 level, as the game writes it.
    private static void SeedLevel(User u, int level)
    {
        var saves = new SavesData();
        saves.Fix();
        saves.Progress.Match3Level = level;
        new LocalStorage().SaveUserProgress(saves);
    }

    // The device that many days later: the saved claim date that much earlier (and the streak's counter set, if given).
    private static Action<User> DaysLater(int days, int counter = -1) => u =>
    {
        SavesData saves = new LocalStorage().GetLocalSaves();
        saves.Progress.LastTimeUpdatedDailyBonus -= days * 24 * 60 * 60;
        if (counter >= 0)
        {
            saves.Progress.DailyBonusCounter = counter;
        }
        new LocalStorage().SaveUserProgress(saves);
    };

    private static string HudCoins() => UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").coinsCountTextElement.text;

    [Fact]
    public void DailyBonusShowsAtLevelFiveCollectPaysAndTheNextDayPaysMore()
    {
        using var user = new User(u => SeedLevel(u, 5));
        Assert.Contains("[Collect]", user.Look());
        // The rest of the start ran: plantations found (a lookup throws before).
        Assert.Null(GameController.Instance.Plantation.GetPlantationById("none"));

        user.Tap("Collect");
        user.Wait(3);
        Assert.DoesNotContain("[Collect]", user.Look());
        Assert.Equal("50", HudCoins());
        Assert.Equal(50, StorageController.Instance.Progress.Coins);

        // The same day gives nothing more.
        user.Restart();
        Assert.DoesNotContain("[Collect]", user.Look());
        Assert.Equal(50, StorageController.Instance.Progress.Coins);

        user.Restart(DaysLater(1));
        user.Tap("Collect");
        user.Wait(3);
        Assert.Equal("150", HudCoins());
        Assert.Equal(150, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    // Each start on the server's clock, as the bonus is given: two circles of three days, 50, 100, ... then 100, 200, ...
    [Fact]
    public void DailyBonusGrantsOnceADayAndMissedDaysSetTheStreakBack()
    {
        using var user = new User(u => SeedLevel(u, 5));
        ProgressData Progress() => StorageController.Instance.Progress;
        Assert.Equal((50, 1), (Progress().Coins, Progress().DailyBonusCounter));
        user.Restart();
        Assert.Equal((50, 1), (Progress().Coins, Progress().DailyBonusCounter));

        user.Restart(DaysLater(1));
        Assert.Equal((150, 2), (Progress().Coins, Progress().DailyBonusCounter));

        // One missed day goes back to the first day of the circle.
        user.Restart(DaysLater(2, 5));
        Assert.Equal((250, 4), (Progress().Coins, Progress().DailyBonusCounter));

        // More missed days, or the last day passed, start the streak over.
        user.Restart(DaysLater(3));
        Assert.Equal((300, 1), (Progress().Coins, Progress().DailyBonusCounter));
        user.Restart(DaysLater(1, 6));
        Assert.Equal((350, 1), (Progress().Coins, Progress().DailyBonusCounter));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ASpinRewardLetsTheRouletteBeSpunFromItsScreen()
    {
        using var user = new User();
        RouletteController roulettes = GameController.Instance.Roulette;
        Roulette wheel = roulettes.GetRouletteById("r1");
        // Its spins are also sold.
        Assert.Equal("wheel_spin", wheel.GetIAPProduct().Key);
        // A spin reward, as a tournament's rewards give it, accepted in the inbox.
        new RewardsList(new List<RewardData> { new RewardData { type = RewardType.RouletteSpin, itemId = "r1" } }).ReceiveAllRewards();
        user.Tap("heartsNotificationElement");
        user.Tap("Button");
        user.Wait(1);
        user.Tap("Spin");
        user.Wait(1);
        _out.WriteLine(user.Look());
        Assert.Contains("[Bubble3]", user.Look());
        int coins = StorageController.Instance.Progress.Coins;
        int boosters = GameController.Instance.GetBoosterCount(BoosterType.Swap) + GameController.Instance.GetBoosterCount(BoosterType.Broom);

        user.Tap("Bubble3");
        user.Wait(3);
        _out.WriteLine(user.Look());

        Assert.Equal(0, roulettes.GetFreeSpinsCount(wheel));
        Assert.True(StorageController.Instance.Progress.Coins > coins
            || GameController.Instance.GetBoosterCount(BoosterType.Swap) + GameController.Instance.GetBoosterCount(BoosterType.Broom) > boosters);
        // No spin left: another tap gives nothing.
        coins = StorageController.Instance.Progress.Coins;
        user.Tap("Bubble1");
        Assert.Equal(coins, StorageController.Instance.Progress.Coins);
        user.Tap("RouletteWindow/Close");
        Assert.DoesNotContain("[Bubble1]", user.Look());
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
