using System;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class RouletteTests
{
    // The day-6 bonus is due: level 5 reached, five days claimed, the last one yesterday (stamped as the game
    // stamps a claim, the local date's midnight).
    private static void DaySixDue(User u)
    {
        User.EditSave(s =>
        {
            s.Progress.Match3Level = 5;
            s.Progress.DailyBonusCounter = 5;
            s.Progress.LastTimeUpdatedDailyBonus = (int)(DateTime.Today.AddDays(-1) - DateTime.UnixEpoch).TotalSeconds;
        });
    }

    // Coins and boosters, the prizes of the wheel.
    private static int Prizes()
    {
        var game = GameController.Instance;
        return StorageController.Instance.Progress.Coins + game.GetBoosterCount(BoosterType.Swap) + game.GetBoosterCount(BoosterType.Broom);
    }

    // The inbox's chest accepted, its wheel spun: one bubble pays, the next one nothing, and no spin is left.
    private static void SpinFromTheInboxPaysOnce(User user, Roulette wheel)
    {
        user.Tap("heartsNotificationElement");
        Assert.Contains("\"1 chest\"", user.Look());
        user.Tap("Button");
        user.Wait(1);
        user.Tap("Spin");
        user.Wait(1);
        int prizes = Prizes();
        user.Tap("Bubble3");
        int paid = Prizes();
        Assert.True(paid > prizes);
        user.Wait(3);
        user.Tap("Bubble1");
        user.Wait(3);

        Assert.Equal(paid, Prizes());
        Assert.Equal(0, GameController.Instance.Roulette.GetFreeSpinsCount(wheel));
    }

    [Fact]
    public void TheDaySixSpinOpensFromTheInboxAndPaysOnce()
    {
        using var user = new User(DaySixDue);
        user.Tap("Collect");
        user.Wait(3);
        Roulette wheel = GameController.Instance.Roulette.GetRouletteById("r1");
        Assert.Equal(1, GameController.Instance.Roulette.GetFreeSpinsCount(wheel));
        Transform count = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").transform.Find("goSecretBankBG/secretBankCountT");
        Assert.True(count.gameObject.activeInHierarchy);

        SpinFromTheInboxPaysOnce(user, wheel);
        // No count is left by the secret chest.
        Assert.False(count.gameObject.activeInHierarchy);
        user.Tap("RouletteWindow/Close");
        Assert.DoesNotContain("[heartsNotificationElement]", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheDevPanelsFreeSpinLandsOnTheWheelAndPaysOnce()
    {
        using var user = new User();
        user.Tap("Cheats");
        user.Type("DevPanel/LevelInput", "10");
        user.Tap("SetLevel");
        user.Tap("FreeSpin");
        user.Tap("Cheats");

        SpinFromTheInboxPaysOnce(user, GameController.Instance.Roulette.GetRouletteById("r1"));
        Assert.Empty(user.Exceptions);
    }
}
