using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// Issue 24, the rest: shares, the Facebook and Google Play sign-ins, text styles, dialog titles.
public class Issue24cTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static void Listen(List<string> log)
    {
        Application.logMessageReceived += (text, stackTrace, type) => log.Add(text);
    }

    [Fact]
    public void AWonLevelWithAShareAsksToShareBeforeItsCompletionWindow()
    {
        using var user = new User();
        foreach (SocialShareType type in Enum.GetValues(typeof(SocialShareType)))
        {
            Assert.True(SocialController.Instance.IsShareAvailable(type));
            Assert.Contains("invite?id=", ResourceManager.GetSocialSettings().GetNativeShareParams(type, "1").GetURI());
        }
        // Level 4 has a complexity: its win asks to share. The server's events (the streak's among them) are in.
        StorageController.Instance.Progress.Match3Level = 4;
        Assert.True(user.Until(() => GameController.Instance.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2);
        for (int i = 0; i < 8 && !SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }
        user.Wait(10);
        user.Tap("StreakCongratulationsDialog/Close");
        user.Until(() => Dialogs.GetDialogByName<BaseDialog>("ShareMotivationDialog") != null);

        Assert.True(SessionAssistant.logic.IsFinished);
        string look = user.Look();
        Assert.True(look.Contains("\"" + Language.Get("ShareMotivation.Text", "Popups") + "\""), look);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("CompleteLevelDialog"));
        user.Tap("Share");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("ShareMotivationDialog"));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("CompleteLevelDialog"));
        user.Tap("CompleteLevelDialog/Continue");
        Assert.True(user.Until(User.InGarden, 30f));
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
        Assert.Contains("500 coins", user.Look());

        user.Tap("Login");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("FacebookSignInDialog"));
        Assert.False(SocialController.Instance.FriendsPlatform.IsLoggedIn());
        Assert.Equal(coins, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void GooglePlayStartsASignInThatIsCancelled()
    {
        var log = new List<string>();
        using var user = new User(u => Listen(log));
        var button = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").transform.Find("GooglePlay");

        user.Tap("GooglePlay");
        user.Wait(1);

        Assert.Contains("[Social] Authenticate: cancelled", log);
        Assert.False(SocialServices.SocialServicesPlatform.IsAuthenticated());
        Assert.True(button.Find("loginIcon").gameObject.activeSelf);
        Assert.False(button.Find("achievementsIcon").gameObject.activeSelf);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheAdButtonsTextTakesItsStyle()
    {
        var log = new List<string>();
        using var user = new User(u => Listen(log));
        var text = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").transform.Find("watchAdElementWithTimer/textElement").GetComponent<TMPro.TMP_Text>();

        Assert.Contains("\"Watch\"", user.Look());
        Assert.Equal(((TextStyleColor)ResourceManager.GetResource<TextStyleBase>("TextStyles/StylesTemplates", "WatchAdActive")).color, text.color);
        Assert.NotEqual(Color.white, text.color);
        Assert.DoesNotContain(log, l => l.StartsWith("STYLE IS NULL"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheInvitationAndFeedbackDialogsShowTheirTitles()
    {
        using var user = new User();
        user.Tap("Frendies");
        Assert.Contains("\"" + Language.Get("InviteFriends.Title", "Facebook") + "\"", user.Look());
        user.Tap("InvitationDialog/Close");
        user.Wait(1);

        var storage = StorageController.Instance;
        storage.Progress.Match3Level = 20;
        storage.SavesData.UF.levelSeed = 20;
        // What the return to the garden after a won level calls.
        GameController.Instance.CheckForLevelCompletedReminders();
        user.Wait(1);

        Assert.Contains("\"" + Language.Get("LevelFeedback.Title", "Popups") + "\"", user.Look());
        Assert.Empty(user.Exceptions);
    }
}
