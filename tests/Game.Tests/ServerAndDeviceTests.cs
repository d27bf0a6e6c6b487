using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class Issue24bTests
{
    [Fact]
    public void AStartWithNoServerRetriesOnceTheServerIsBack()
    {
        LocalGameServer.Down = true;
        try
        {
            using var user = new User();
            Assert.False(GameController.HasInstance && GameController.Instance.GameStarted);
            Assert.Contains("\"" + Language.Get("LostConnection.FirstLoad", "Popups") + "\"", user.Look());

            LocalGameServer.Down = false;
            Assert.True(user.Until(() => user.Host.Server.Listening));
            user.Tap("Retry");

            Assert.True(user.Until(() => GameController.HasInstance && GameController.Instance.GameStarted));
            user.Wait(1);
            Assert.DoesNotContain("[Retry]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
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
        string[] reminders = user.Host.Notifications.Where(x => x.EndsWith(text)).ToArray();
        Assert.Equal(2, reminders.Length);
        Assert.Contains(reminders, x => x.StartsWith(DateTime.Now.AddDays(7).ToString("yyyy-MM-dd")));
        Assert.Contains(reminders, x => x.StartsWith(DateTime.Now.AddDays(3).ToString("yyyy-MM-dd")));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TwoFriendsWhoJoinedPayTheirFrendies()
    {
        using var user = new User();
        var game = GameController.Instance;
        int frendies = game.CurrencyGetter.GetCurrency(CrossCurrency.Frendies);
        // Two friends' devices log in and join the player on the server.
        string player = GameServer.Instance.GetActualId;
        foreach (string device in new[] { "friend-a", "friend-b" })
        {
            JObject login = Post("v2/login", new JObject { ["device_id"] = device });
            Post("v2/ifriends.connect", new JObject { ["friendsId"] = int.Parse(player) }, "Bearer " + login["data"]["token"]);
        }

        user.Tap("Frendies");
        Assert.True(user.Until(() => game.CurrencyGetter.GetCurrency(CrossCurrency.Frendies) == frendies + 2));
        user.Wait(1);

        Assert.Contains("\"2\"", user.Look());
        Assert.Equal(frendies + 2, game.CurrencyGetter.GetCurrency(CrossCurrency.Frendies));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheCopyLinkPutsALinkOnTheClipboardAndShowsItsPopup()
    {
        using var user = new User();
        user.Tap("Frendies");
        user.Tap("CopyLink");

        string link = UniClipboard.GetText();
        Assert.StartsWith(ResourceManager.GetGeneralSettings().GetBaseURL() + "invite?id=" + GameServer.Instance.GetActualId + "&", link);
        Assert.Contains("&t=0&d=100", link);
        Assert.Contains("\"" + Language.Get("InviteLinkCopied", "Popups") + "\"", user.Look());
        user.Tap("SimplePopupInviteLinkCopiedDialog/Close");
        Assert.DoesNotContain("InviteLinkCopied", user.Look());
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
            GameHost.InstallReferrer = "";
        }
    }

    [Fact]
    public void TheFeedbackDialogTakesARating()
    {
        using var user = new User();
        var storage = Assets.Scripts.Core.StorageController.Instance;
        storage.Progress.Match3Level = 20;
        storage.SavesData.UF.levelSeed = 20;
        // What the return to the garden after a won level calls.
        GameController.Instance.CheckForLevelCompletedReminders();
        user.Wait(1);
        Assert.Contains("[Star4]", user.Look());
        Transform stars = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("LevelFeedbackDialog").transform.Find("Stars");
        Transform star4 = stars.Find("Star4"), star5 = stars.Find("Star5");

        user.Tap("Star4");
        user.Wait(3);

        Assert.True(star4.localScale.x > 0f);
        Assert.Equal(0f, star5.localScale.x);
        Assert.DoesNotContain("[Star1]", user.Look());
        Assert.True(storage.SavesData.UF.lastLevelFeedbackTime > 0);
        Assert.Empty(user.Exceptions);
    }

    // A request to the server stand-in as another device sends it.
    private static JObject Post(string path, JObject body, string auth = null)
    {
        using var client = new HttpClient();
        var request = new HttpRequestMessage(HttpMethod.Post, ResourceManager.GetGeneralSettings().GetBaseURL() + path)
        {
            Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"),
        };
        if (auth != null)
        {
            request.Headers.TryAddWithoutValidation("Authorization", auth);
        }
        return JObject.Parse(client.Send(request).Content.ReadAsStringAsync().Result);
    }
}
