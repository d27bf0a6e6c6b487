/*
 * Drives single UI pieces of a booted game, partly by calling their methods directly instead of
 * tapping. The pieces are the scene loading screen, a mail popup, tutorial dialogs in the garden
 * and on the match-3 board, the dialog manager's queue and close-all, the back key, notification
 * badges and the level window. Boot starts the game by creating a User and returns the dialog
 * manager from ManagerLocator. Later steps reach that User through User.Current, and time is
 * advanced with EngineLoop.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class UiTests
{
    // The game started as the Player starts it.
    private static IDialogManager Boot()
    {
        new User();
        return ManagerLocator.Get<IDialogManager>();
    }

    [Fact]
    public void StartingALevelShowsTheLoadingScreenWithAHintUntilTheLevelSceneIsIn()
    {
        Boot();
        var screen = UIMainController.Instance.GetWindow<UISceneLoadingScreen>(UIConstants.WINDOW_SCENE_LOADING_SCREEN);

        // Right after the request the loading screen is up with exactly one hint shown.
        SceneLoader.Instance.TryStartMatch3();
        Assert.True(screen.IsWindowVisible());
        Assert.Single(screen.Hints, x => x.activeSelf);
        // A few frames bring the match-3 scene in and close the screen, and 40 more turn every
        // hint off.
        EngineLoop.Run(6);
        Assert.Equal(GameConstants.MATCH3_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.True(GameController.Instance.isMatch3Mode);
        Assert.True(screen.IsWindowCompletelyClosed());
        EngineLoop.Run(40);

        Assert.DoesNotContain(screen.Hints, x => x.activeSelf);
    }

    [Fact]
    public void MailPopupShowsTheMailAndReportsItsButtonOnce()
    {
        Boot();
        MailSystem mails = GameController.Instance.MailSystem;
        Mail mail = mails.GetMailById("welcome");
        var results = new List<PopupCallbackType>();
        // The stored name input fills the name in the mail's greeting text.
        StorageController.Instance.SavesData.SetUserInput("name", "Alice");

        var popup = mails.AddMailAndOpen(mail, x => results.Add(x.CallbackType));
        Assert.True(popup.IsWindowCompletelyOpen() && popup.gameObject.activeSelf);
        Assert.Equal("Welcome to the garden!", popup.titleTextElement.text);
        Assert.Equal(new[] { "Hello, Alice! Here is a gift to start with.", "" }, popup.textElements.Select(x => x.text));
        Assert.Equal("150", popup.costTextElement.text);

        // Two clicks produce a single Accepted callback, so the second click is ignored.
        popup.OnContinueButtonClick();
        popup.OnContinueButtonClick();
        popup.CloseWindow();

        Assert.Equal(new[] { PopupCallbackType.Accepted }, results);
        Assert.True(popup.IsWindowCompletelyClosed() && !popup.gameObject.activeSelf);
        // Opening the same mail again returns the very same popup object.
        Assert.Same(popup, mails.AddMailAndOpen(mail, null));
    }

    [Fact]
    public void TutorialShowsItsStagesAndClosesWhenTheLastOneEnds()
    {
        var dialogs = Boot();
        var fue = new FUEController();

        Assert.True(fue.TryShowFUEConditionsByName("infinite_lives", false, new InfiniteLivesFUEParams { Minutes = 90 }));
        var dialog = (GameFUEDialog)dialogs.GetDialogByName<BaseDialog>("GameFUEDialog");
        var stages = dialog.GetComponentInChildren<UIFUEInfiniteLives>().stages;
        Assert.True(dialog.IsOpened && UIMainController.Instance.BlockEscapeButton);
        Assert.True(stages[0].root.activeSelf && !stages[1].root.activeSelf);
        Assert.Equal("Infinite lives for 90 minutes!", dialog.textElement.text);
        // A second request for the same tutorial while it is open, and a request for an unknown
        // name, both return false.
        Assert.False(fue.TryShowFUEConditionsByName("infinite_lives"));
        Assert.False(fue.TryShowFUEConditionsByName("no_such_tutorial"));

        // A tap moves to the second stage. That last stage ends by time: it is still open after 60
        // short steps and closed after 30 more.
        dialog.OnPopupClick();
        Assert.True(!stages[0].root.activeSelf && stages[1].root.activeSelf);
        EngineLoop.Run(60, 0.05f);
        Assert.True(dialog.IsOpened);
        EngineLoop.Run(30, 0.05f);

        Assert.False(UIMainController.Instance.BlockEscapeButton);
        Assert.False(dialogs.HasOpenedDialogs());
        // Unity's overloaded == is true for a destroyed object, so this checks that the dialog was
        // destroyed.
        Assert.True(dialog == null);
    }

    [Fact]
    public void ScheduledTutorialsShowInTheGardenWhileBoosterOnesWaitForTheLevelWindow()
    {
        var dialogs = Boot();
        var fue = new FUEController();
        string booster = fue.GetUnlockBoosterFUEKey(BoosterType.Swap);
        fue.ScheduleFUE("infinite_lives");
        fue.ScheduleFUE(booster);
        // The schedule holds infinite_lives twice around one booster key.
        fue.ScheduleFUE("infinite_lives");

        fue.ShowGardenSceneFUE();

        Assert.NotNull(dialogs.GetDialogByName<BaseDialog>(UIConstants.DIALOG_GAME_FUE));
        // After showing the garden tutorials only the booster key stays scheduled, and both
        // infinite_lives entries are gone.
        Assert.Equal(new[] { booster }, StorageController.Instance.SavesData.ScheduledFUEs);
        Assert.True(fue.IsBoosterFUEScheduled(out string name) && name == booster);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Match3TutorialStepShowsWaitsForATapOrItsTimeAndGivesTheBoardBack(bool tap)
    {
        Match3Tests.StartLevel(1, keepTutorial: true);
        var player = FUEController.fueInProgress;
        var hud = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");

        Assert.True(player && player.popup.panel.gameObject.activeSelf && player.popup.circleMask.gameObject.activeSelf);
        Assert.Equal("Collect these to win the level!", player.popup.textElement.text);
        Assert.False(hud.PauseButton.interactable);

        // After 15 one-second steps the same step is still showing. A tap then ends it within 3
        // more steps; without a tap it needs up to 6.
        EngineLoop.Run(15, 1f);
        Assert.Same(player, FUEController.fueInProgress);
        if (tap)
            player.popup.OnPopupClick();
        EngineLoop.Run(tap ? 3 : 6, 1f);

        // Compared with ==, so a destroyed step also counts as ended.
        Assert.True(FUEController.fueInProgress == null);
        Assert.False(player.popup.panel.gameObject.activeSelf || player.popup.circleMask.gameObject.activeSelf);
        Assert.True(hud.PauseButton.interactable);
    }

    [Fact]
    public void QueuedDialogsOpenOneAtATimeAndReportHowTheyClosed()
    {
        var dialogs = Boot();
        var results = new List<string>();

        dialogs.OpenInQueue<BaseDialog>("GameInfoDialog", x => results.Add("info " + x.CallbackType), "Levels_restriction_popup", false);
        dialogs.OpenInQueue<BaseDialog>(UIConstants.DIALOG_THANKS_FOR_PURCHASE, x => results.Add("thanks " + x.CallbackType));
        dialogs.OpenInQueue<BaseDialog>(UIConstants.DIALOG_THANKS_FOR_PURCHASE, x => results.Add("again " + x.CallbackType));
        dialogs.Open<BaseDialog>("GameInfoDialog", x => results.Add("twice " + x.CallbackType));
        // Only the first queued dialog opens at once. The thank-you dialogs wait, and Open on the
        // already open GameInfoDialog adds nothing.
        Assert.Equal(new[] { "GameInfoDialog" }, dialogs.GetDialogs().Select(x => x.nameId));

        // StopShowQueue keeps the next queued dialog from opening when this one is accepted.
        dialogs.StopShowQueue = true;
        dialogs.GetLastDialog().OnAcceptButtonClick();
        Assert.False(dialogs.HasOpenedDialogs());
        dialogs.StopShowQueue = false;
        dialogs.OpenNextDialogInQueue();
        var thanks = dialogs.GetLastDialog();
        Assert.Equal(UIConstants.DIALOG_THANKS_FOR_PURCHASE, thanks.nameId);
        dialogs.Close<ThankForPurchaseDialog>();
        EngineLoop.Run(30);

        Assert.Equal("info Accepted", results[0]);
        // Only the info and thanks callbacks ever run: neither the queued second thank-you nor the
        // repeated Open reports.
        Assert.Equal(new[] { "info", "thanks" }, results.Select(x => x.Split(' ')[0]).Distinct());
        Assert.False(dialogs.HasOpenedDialogs());
        Assert.True(thanks == null);
        // An unknown dialog name throws NotImplementedException.
        Assert.Throws<NotImplementedException>(() => dialogs.Open<BaseDialog>("NoSuchDialog"));
    }

    [Fact]
    public void AcceptingADialogCanCloseAllTheOthers()
    {
        var dialogs = Boot();
        var closed = new List<string>();
        dialogs.Open<BaseDialog>("GameInfoDialog", x => closed.Add("info " + x.CallbackType));
        dialogs.Open<BaseDialog>(UIConstants.DIALOG_THANKS_FOR_PURCHASE, res =>
        {
            if (res.CallbackType == PopupCallbackType.Accepted)
                dialogs.CloseAllOpenedDialogs(() => closed.Add("all"));
        });

        // Accepting the thank-you closes the other dialog, which reports None, and then runs the
        // close-all callback.
        dialogs.GetLastDialog().OnAcceptButtonClick();

        Assert.Equal(new[] { "info None", "all" }, closed);
        Assert.False(dialogs.HasOpenedDialogs());
    }

    [Fact]
    public void BackKeyInTheGardenAsksToQuitAndClosesTheLastDialog()
    {
        var dialogs = Boot();

        // Back opens the quit dialog, and a second Back closes it.
        User.Current.Back();
        var quit = dialogs.GetDialogByName<BaseDialog>(UIConstants.DIALOG_QUIT_GAME);
        Assert.True(quit.IsOpened);
        User.Current.Back();
        Assert.False(quit.IsOpened);

        new FUEController().TryShowFUEConditionsByName("infinite_lives", true);
        // With a tutorial open, Back leaves the last dialog open.
        User.Current.Back();
        Assert.True(dialogs.GetLastDialog().IsOpened);
    }

    [Fact]
    public void BadgesFollowTheSaveFlagsAndParentsShowAnyAvailableChild()
    {
        Boot();
        var game = UIMainController.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI).transform;
        var progress = StorageController.Instance.SavesData.Progress;
        // The flags are cleared first so that NewQuest is the only one set.
        progress.UINotifications = 0;
        progress.AddUInotificationFlags(UINotificationsFlags.NewQuest);
        var journal = game.Find("journalButtonAnimation/Journal").GetComponent<UINotification>();
        var wardrobe = game.Find("Wardrobe").GetComponent<UINotification>();

        journal.UpdateGameObject();
        wardrobe.UpdateGameObject();
        Assert.True(game.Find("journalButtonAnimation/Journal/Badge").gameObject.activeSelf);
        Assert.False(game.Find("Wardrobe/Badge").gameObject.activeSelf);

        // Marking the quests notifier as viewed clears the NewQuest flag in the save and hides the
        // journal badge.
        GameController.Instance.UINotifications.SetViewedNotifier(UIConstants.UI_NOTIFICATION_KEY_QUESTS, true);
        journal.UpdateGameObject();
        Assert.False(progress.CheckUINotificationFlags(UINotificationsFlags.NewQuest));
        Assert.False(game.Find("journalButtonAnimation/Journal/Badge").gameObject.activeSelf);
    }

    [Fact]
    public void PlayInTheGardenShowsTheLevelWindowWhosePlayButtonStartsTheLevel()
    {
        var dialogs = Boot();
        int level = GameController.Instance.CurrentMatch3Getter.GetMatch3Level();

        User.Current.Tap("Play");
        var window = dialogs.GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED);
        Assert.True(window.IsOpened);
        Assert.Equal("Level " + level, window.transform.Find("Title").GetComponent<TMPro.TMP_Text>().text);
        // There is one task row per task of the level.
        Assert.Equal(Match3Engine.LevelLoadController.Instance.GetLevelTasks(level).Count, window.transform.Find("Tasks").childCount);
        User.Current.Tap("Match3LevelDialog/Play");

        Assert.False(window.IsOpened);
        Assert.Equal(GameConstants.MATCH3_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.True(GameController.Instance.isMatch3Mode);
        Assert.True(Match3Engine.SessionAssistant.Instance.isPlaying);
        Assert.Equal(level, Match3Engine.LevelLoadController.CurrentLevel);
        var hud = dialogs.GetStaticDialog<HUDController>("HUDController");
        Assert.True(hud.IsOpened);
        // The HUD has a collect slot for the level's first task.
        Assert.NotNull(hud.GetCollectPanelSlot(Match3Engine.LevelLoadController.Instance.GetLevelTasks(level).Keys.First()));
        // Level 1's tutorial starts by pointing at that goal.
        Assert.True(FUEController.fueInProgress.popup.panel.gameObject.activeInHierarchy);
    }
}
