/*
 * Drives a simulated user through the mail icon, the return mail after an absence, the welcome
 * mail's greeting and the daily bonus reminder scheduled on quit. It reads the screen through
 * Look, where buttons appear in square brackets and visible texts in double quotes, and it reads
 * expected texts through Language.Get so that they follow the localisation tables.
 */
using System;
using Assets.Scripts.Core;
using Xunit;

public class MailTests
{
    [Fact]
    public void AnUnclaimedMailsIconIsThereAfterARestart()
    {
        using var user = new User();
        Assert.Contains("[Mail]", user.Look());

        user.Restart();
        // The icon is checked after Restart because the mail has to come back from the save and
        // not only from the first run.
        Assert.Contains("[Mail]", user.Look());
        user.Tap("Mail");
        Assert.Contains("\"" + Language.Get("Mail.Welcome.Title", "Mails") + "\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ADeviceFourDaysAwayGetsTheReturnMailAndItsContinuePays()
    {
        using var user = new User();
        // A new player has not been away.
        Assert.DoesNotContain("\"" + Language.Get("Mail.Return.Title", "Mails") + "\"", user.Look());
        // The restart callback moves the saved time back 4 × 24 × 60 × 60 = 345600 seconds, so the
        // game starts as if the device had been away four days.
        user.Restart(u => User.EditSave(s => s.Progress.SaveTime -= 4 * 24 * 60 * 60));
        Assert.Contains("\"" + Language.Get("Mail.Return.Title", "Mails") + "\"", user.Look());
        int coins = StorageController.Instance.Progress.Coins;

        user.Tap("Button");
        // Continue on the return mail adds exactly 300 coins to the stored progress.
        Assert.Equal(coins + 300, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheWelcomeMailCallsANewPlayerByTheDefaultName()
    {
        using var user = new User();
        user.Tap("Mail");

        string look = user.Look();
        Assert.Contains("\"Hello, " + Language.Get("PlayerNameDefault", "Common") + "! Here is a gift to start with.\"", look);
        // No "{name}" placeholder is left unreplaced in the greeting.
        Assert.DoesNotContain("{name}", look);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void QuittingAfterTheDailyBonusSchedulesItsReminderForTheNextDay()
    {
        // The save is edited before the first start, so the game begins at match-3 level 5.
        using var user = new User(u => User.EditSave(s => s.Progress.Match3Level = 5));
        user.Tap("Collect");
        user.Wait(3);
        user.Back();
        user.Tap("Quit");

        Assert.True(user.Host.HasQuit);
        string reminder = Language.Get("DailyBonus.Title", "Notifications") + ": " + Language.Get("DailyBonus.Text", "Notifications");
        // The expected entry is tomorrow's date as yyyy-MM-dd, then " 00:00 ", then the localised
        // title, ": " and the localised text.
        Assert.Contains(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + " 00:00 " + reminder, user.Host.Notifications);
        Assert.Empty(user.Exceptions);
    }
}
