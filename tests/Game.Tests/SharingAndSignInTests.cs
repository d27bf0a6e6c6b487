/*
 * Exercises sharing, invitations and sign-ins through a User session. The cases are a share from
 * the dev panel, the share prompt a won level shows before its completion window, a cancelled
 * sign-in, friend joins, the copied invite link and the invitation dialog. Friend joins are made
 * by posting to the local server as other devices. Dialog presence is read from the IDialogManager
 * found through ManagerLocator, and every test ends by requiring that no exception was logged.
 */
using System;
using System.Net.Http;
using System.Text;
using Assets.Scripts.Core;
using Newtonsoft.Json.Linq;
using Xunit;

// Shares, invitations and friends, the Facebook and Google Play sign-ins.
public class SharingAndSignInTests
{
    /// <summary>
    /// Fetched anew on each access rather than cached, so it always reflects the game of the
    /// current User.
    /// </summary>
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    [Fact]
    public void TheDevPanelsLocationShareOpensTheAreaRestoredMailAndCloses()
    {
        using var user = new User();
        user.Tap("Cheats");
        // Selects the location entry in the dev panel's ShareTypes picker before sharing.
        user.Pick("ShareTypes", "location");
        user.Tap("Share");
        string popup = user.Look();
        user.Tap("ChapterCompletedRewardPopup/Close");

        Assert.Contains("\"Area restored!\"", popup);
        Assert.Contains("[Close]", popup);
        Assert.DoesNotContain("\"Area restored!\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelWithAShareAsksToShareBeforeItsCompletionWindow()
    {
        using var user = new User();
        foreach (SocialShareType type in Enum.GetValues(typeof(SocialShareType)))
        {
            Assert.True(SocialController.Instance.IsShareAvailable(type));
            // Every share type must be available, and its share URI must point at the invite page.
            Assert.Contains("invite?id=", ResourceManager.GetSocialSettings().GetNativeShareParams(type, "1").GetURI());
        }
        // Level 4 has a complexity: its win asks to share. The server's events (the streak's among them) are in.
        Assert.True(user.Until(() => GameController.Instance.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        user.StartLevel(4);
        user.WinLevel();
        user.Wait(10);
        user.Tap("StreakCongratulationsDialog/Close");
        // The completion window must not open before the share prompt has been answered.
        user.Until(() => Dialogs.GetDialogByName<BaseDialog>("ShareMotivationDialog") != null);

        string look = user.Look();
        Assert.True(look.Contains("\"" + Language.Get("ShareMotivation.Text", "Popups") + "\""), look);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("CompleteLevelDialog"));
        user.Tap("Share");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ShareMotivationDialog"));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("CompleteLevelDialog"));
        user.Tap("CompleteLevelDialog/Continue");
        Assert.True(user.Until(User.InGarden, 30f));
        // Continuing from the completion of level 4 leaves the player at level 5.
        Assert.Equal(5, GameController.Instance.CurrentMatch3Getter.GetMatch3Level());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheInvitationsFacebookSignInIsCancelled()
    {
        using var user = new User();
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
        user.Tap("Frendies");
        user.Tap("InviteFacebook");
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("FacebookSignInDialog"));
        // The sign-in dialog advertises a reward of 500 coins.
        Assert.Contains("500 coins", user.Look());

        // The sign-in is cancelled, so Login closes the dialog without logging in and without
        // paying the coins.
        user.Tap("Login");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("FacebookSignInDialog"));
        Assert.False(SocialController.Instance.FriendsPlatform.IsLoggedIn());
        Assert.Equal(coins, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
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
            // Each friend logs in with its own device id, and the returned token authorizes that
            // friend's connect call.
            JObject login = Post("v2/login", new JObject { ["device_id"] = device });
            Post("v2/ifriends.connect", new JObject { ["friendsId"] = int.Parse(player) }, "Bearer " + login["data"]["token"]);
        }

        user.Tap("Frendies");
        // Opening the invitations picks up the joins, adding one Frendie per friend: the starting
        // count plus 2.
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
        // The link carries t=0 and d=100 as query parameters after the player id.
        Assert.Contains("&t=0&d=100", link);
        Assert.Contains("\"" + Language.Get("InviteLinkCopied", "Popups") + "\"", user.Look());
        user.Tap("SimplePopupInviteLinkCopiedDialog/Close");
        Assert.DoesNotContain("InviteLinkCopied", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void GooglePlayStartsASignInThatIsCancelled()
    {
        using var user = new User();
        // The button is found before the tap so that its icons can be checked afterwards.
        var button = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").transform.Find("GooglePlay");

        user.Tap("GooglePlay");
        user.Wait(1);

        Assert.False(SocialServices.SocialServicesPlatform.IsAuthenticated());
        // After the cancelled sign-in the button keeps its login icon and hides the achievements
        // icon.
        Assert.True(button.Find("loginIcon").gameObject.activeSelf);
        Assert.False(button.Find("achievementsIcon").gameObject.activeSelf);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheInvitationDialogShowsItsTitle()
    {
        using var user = new User();
        user.Tap("Frendies");
        Assert.Contains("\"" + Language.Get("InviteFriends.Title", "Facebook") + "\"", user.Look());
        Assert.Empty(user.Exceptions);
    }

    // A request to the server stand-in as another device sends it.
    private static JObject Post(string path, JObject body, string auth = null)
    {
        // Send is synchronous and the body is read with .Result, so the call blocks until the
        // server answers. The answer must be JSON or the parse throws.
        using var client = new HttpClient();
        var request = new HttpRequestMessage(HttpMethod.Post, ResourceManager.GetGeneralSettings().GetBaseURL() + path)
        {
            Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"),
        };
        // The login call goes without authorization; only the connect call passes a bearer token.
        if (auth != null)
        {
            request.Headers.TryAddWithoutValidation("Authorization", auth);
        }
        return JObject.Parse(client.Send(request).Content.ReadAsStringAsync().Result);
    }
}
