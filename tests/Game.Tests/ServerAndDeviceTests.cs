/*
 * Starts the game against a local server and host that each test sets up: a server that is down at
 * first, a required update, a push reward, a store referrer, and the reminders scheduled on
 * quitting. Four of the five tests change a static on the server or the host before building the
 * User and undo it in a finally block, because statics outlive the test and would carry into the
 * tests that run after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevToDev;
using Newtonsoft.Json.Linq;
using Xunit;

// The server and the device: a lost connection, a forced update, pushes, reminders, the store's referrer.
public class ServerAndDeviceTests
{
    [Fact]
    public void AStartWithNoServerRetriesOnceTheServerIsBack()
    {
        // Set before the User is built, so the very first load finds no server.
        LocalGameServer.Down = true;
        try
        {
            // The bundle list left on the device does not parse.
            using var user = new User(u => System.IO.File.WriteAllText(System.IO.Path.Combine(u.DataPath,
                string.Format(Assets.Scripts.Core.StorageController.BUNDLES_FILENAME, ResourceManager.GetGeneralSettings().MajorBundleVersionInt)), "{\"data\": {"));
            Assert.False(GameController.HasInstance && GameController.Instance.GameStarted);
            // The first-load message is read from the Popups table, so the check follows the
            // game's own text.
            Assert.Contains("\"" + Language.Get("LostConnection.FirstLoad", "Popups") + "\"", user.Look());

            LocalGameServer.Down = false;
            // Waits until the server listens again, so that Retry does not reach a server that is
            // still down.
            Assert.True(user.Until(() => user.Host.Server.Listening));
            user.Tap("Retry");

            Assert.True(user.Until(() => GameController.HasInstance && GameController.Instance.GameStarted));
            user.Wait(1);
            Assert.DoesNotContain("[Retry]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            // Reset even when an assertion fails, so later tests get a working server.
            LocalGameServer.Down = false;
        }
    }

    [Fact]
    public void LeavingTheGameSchedulesBothRemindersAndTheDeviceShowsThem()
    {
        using var user = new User();
        user.Back();
        user.Tap("Quit");

        Assert.True(user.Host.HasQuit);
        string text = Language.Get("MissingForNDays.Text", "Notifications");
        // Each scheduled notification is a string that starts with its date and ends with its
        // text; two carry the missing-player text.
        string[] reminders = user.Host.Notifications.Where(x => x.EndsWith(text)).ToArray();
        Assert.Equal(2, reminders.Length);
        // One reminder is due in 7 days and the other in 3, matched on the yyyy-MM-dd prefix.
        Assert.Contains(reminders, x => x.StartsWith(DateTime.Now.AddDays(7).ToString("yyyy-MM-dd")));
        Assert.Contains(reminders, x => x.StartsWith(DateTime.Now.AddDays(3).ToString("yyyy-MM-dd")));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheInstallReferrerComesFromTheStore()
    {
        GameHost.InstallReferrer = "ifrom7";
        try
        {
            // A new process has not asked the store yet.
            using var user = new User(u => typeof(AndroidUtils).GetField("_installReferrerReceived", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false));
            Assert.Equal("ifrom7", AppUtils.GetInstallReferrer());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            // Cleared so that later starts find no referrer.
            GameHost.InstallReferrer = "";
        }
    }

    [Fact]
    public void AForcedUpdateShowsItsDialog()
    {
        // The server asks for at least version 2, and the game stops before starting to show
        // Update.
        LocalGameServer.Versions["androidLeast"] = "2";
        try
        {
            using var user = new User();
            Assert.False(GameController.HasInstance && GameController.Instance.GameStarted);
            Assert.Contains("[Update]", user.Look());
            Assert.Contains("\"A new version is out. Please update the game to keep playing.\"", user.Look());
            // Back does not dismiss a forced update; the button is still shown afterwards.
            user.Back();
            Assert.Contains("[Update]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.Versions.RemoveAll();
        }
    }

    [Fact]
    public void APushRewardPaysOnce()
    {
        // A reward keyed "spring" that pays 50 coins, found through the push's reward_token.
        LocalGameServer.PNRewards.Add(new JObject { ["key"] = "spring", ["rewards"] = new JArray(new JObject { ["type"] = "Coins", ["amount"] = 50 }) });
        try
        {
            using var user = new User();
            var game = GameController.Instance;
            int coins = game.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
            PushManager.PushReceived(new Dictionary<string, string> { ["reward_token"] = "spring" });
            user.Wait(1);

            user.Tap("PNReward");
            Assert.Contains("\"A gift for you: 50 coins!\"", user.Look());
            user.Tap("Claim");
            // A second tap after Claim must not pay again: coins end up exactly 50 higher and the
            // PNReward button is gone.
            user.Tap("PNReward");
            user.Wait(1);

            Assert.Equal(coins + 50, game.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
            Assert.DoesNotContain("[PNReward]", user.Look());
            ModeAndHudTests.AssertHudShowsTheProgress();
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.PNRewards.RemoveAll();
        }
    }
}
