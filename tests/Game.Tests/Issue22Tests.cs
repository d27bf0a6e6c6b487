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
}
