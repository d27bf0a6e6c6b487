using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Issue22Tests
{
    private readonly ITestOutputHelper _out;

    public Issue22Tests(ITestOutputHelper output)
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

    // The device's next day: the saved claim date a day earlier.
    private static void DayLater(User u)
    {
        SavesData saves = new LocalStorage().GetLocalSaves();
        saves.Progress.LastTimeUpdatedDailyBonus -= 24 * 60 * 60;
        new LocalStorage().SaveUserProgress(saves);
    }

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

        user.Restart(DayLater);
        user.Tap("Collect");
        user.Wait(3);
        Assert.Equal("150", HudCoins());
        Assert.Equal(150, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ASpinRewardLetsTheRouletteBeSpunFromItsScreen()
    {
        using var user = new User();
        RouletteController roulettes = GameController.Instance.Roulette;
        Roulette wheel = roulettes.GetRouletteById("wheel");
        // Its spins are also sold.
        Assert.Equal("wheel_spin", wheel.GetIAPProduct().Key);
        // A spin reward, as a tournament's rewards give it, and the roulette shown as they show it.
        new RewardsList(new List<RewardData> { new RewardData { type = RewardType.RouletteSpin, itemId = "wheel" } }).ReceiveAllRewards();
        roulettes.ShowRouletteWindow("wheel");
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

    [Fact]
    public void APaidPurchaseShowsSuccessDialogAndItsAnimation()
    {
        using var user = new User();
        // The test pays: the billing stand-in hands out this receipt.
        UnityEngine.Purchasing.UnityPurchasing.StandInPurchaseReceipt =
            "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\",\"Payload\":\"{\\\"json\\\":\\\"{\\\\\\\"orderId\\\\\\\":\\\\\\\"o1\\\\\\\"}\\\",\\\"signature\\\":\\\"s\\\"}\"}";
        int swaps = GameController.Instance.GetBoosterCount(BoosterType.Swap);
        user.Tap("Coins");
        user.Tap("ShowCoins");
        _out.WriteLine(user.Look());
        // The last cell: boosters_pack, 2.99.
        Assert.Contains("\"2.99\"", user.Look());
        user.Tap("boosters_pack");
        var dialogs = ManagerLocator.Get<IDialogManager>();
        Assert.True(user.Until(() => dialogs.GetDialogByName<BaseDialog>("SuccessDialog") != null));
        Assert.Equal(swaps + 3, GameController.Instance.GetBoosterCount(BoosterType.Swap));

        user.Tap("SuccessDialog/Close");
        Assert.NotNull(dialogs.GetDialogByName<BaseDialog>("ReceivePurchaseAnimationDialog"));
        user.Wait(3);
        Assert.Null(dialogs.GetDialogByName<BaseDialog>("ReceivePurchaseAnimationDialog"));
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
