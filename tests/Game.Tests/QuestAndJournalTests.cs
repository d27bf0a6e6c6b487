/*
 * Follows garden quests from the start: the welcome quest plays by itself, a key completes the
 * first building through its cutscene, and the journal reopens with the next quest rows. It also
 * covers the HUD notifications hidden while the journal is open, the no-key dialog, the one-time
 * garden tutorials, the journal tabs and a historical photo whose unlocked fragments outlast a
 * restart.
 */
using System.Linq;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using Xunit;

// Garden quests, the journal and its tabs, and the garden's tutorials, from the start.
public class QuestAndJournalTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    internal static JournalDialog Journal => Dialogs.GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);

    [Fact]
    public void TheWelcomeQuestPlaysByItselfOnceTheGardenShows()
    {
        using var user = new User();

        // Three seconds let the garden show and complete the welcome quest by itself.
        user.Wait(3);

        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_Welcome").Status);
        Assert.Equal(Quest.State.Available, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AKeyBuysTheFirstBuildingWhoseCutsceneIsTappedThroughAndTheJournalOpensAgainWithItsRows()
    {
        using var user = new User();
        user.Wait(3);
        // The key a won level gives.
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);

        user.OpenJournal();
        // Stars spends the key on the quest and starts its cutscene.
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        user.Wait(2);

        var cutscene = Dialogs.GetStaticDialog<CharacterDialog>(UIConstants.DIALOG_CHARACTER_DIALOGUE);
        Assert.True(cutscene.IsOpened);
        string screen = user.Look();
        Assert.Contains("Let's build a gazebo", screen);
        Assert.Contains("[Accept]", screen);
        user.Tap("Accept");
        user.Wait(5);

        // The action queue has finished and the cutscene is closed before the quest's state is
        // checked.
        Assert.False(ActionManager.Instance.IsRunning);
        Assert.False(cutscene.IsOpened);
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);

        user.Tap("Journal");
        user.Wait(1);
        Assert.Contains("Plant pumpkins", user.Look());
        // The journal's rows are keyed by quest id, and their order is checked as well.
        Assert.Equal(new[] { "Training_Decorate", "Training_Customize" }, Journal.questsContainer._list.Keys);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ClosingTheJournalBringsBackTheHudsNotifications()
    {
        using var user = new User();
        Assert.Contains("[Mail]", user.Look());

        user.OpenJournal();
        // The open journal hides the HUD's Mail icon, and closing it must restore both the icon
        // and the challenges notification.
        Assert.DoesNotContain("[Mail]", user.Look());
        user.Tap("JournalDialog/Close");
        user.Wait(2);

        Assert.Contains("[Mail]", user.Look());
        Assert.Contains("[challengesNotificationElement]", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void StarsWithNoKeyOpensNotEnoughKeysDialog()
    {
        using var user = new User();
        user.Wait(3);

        user.OpenJournal();
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        user.Wait(1);

        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("NotEnoughKeysDialog"));
        // With no key, the journal closes and NotEnoughKeysDialog opens; its Continue leads to the
        // level task dialog.
        Assert.False(Journal.IsOpened);
        user.Tap("NotEnoughKeysDialog/Continue");
        user.Wait(1);
        Assert.True(Dialogs.GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED).IsOpened);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheCoinsTutorialShowsWithTheJournalsNewRowAndATapClosesItForGood()
    {
        using var user = new User();
        user.Wait(3);

        user.Tap("Journal");
        user.Wait(1);
        // The coins tutorial shows when the journal first opens, and Next closes it.
        Assert.Contains("No keys? Finish a quest with coins!", user.Look());
        user.Tap("Next");
        user.Wait(1);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("GameFUEDialog"));

        user.Tap("JournalDialog/Close");
        user.Wait(1);
        user.Tap("Journal");
        user.Wait(1);
        // Reopening the journal does not show the tutorial again.
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("GameFUEDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Theory]
    [InlineData("dc_quest_by_frendies", "Friend points can finish this quest!", 1)]
    [InlineData("dc_daily_bonus", "Come back every day for a bigger bonus!", 1)]
    [InlineData("dc_inter_icon", "Tap the icon to look inside!", 2)]
    [InlineData("dc_levelStar", "A star level is harder: it pays more!", 2)]
    [InlineData("dc_out_of_moves", "Out of moves! Buy a few more to finish the level.", 1)]
    [InlineData("dc_level_completed", "Well done! Your points count in the tournament.", 1)]
    public void EachGardenTutorialShowsAndClosesWithATap(string name, string text, int taps)
    {
        using var user = new User();
        user.Wait(3);
        // Before these two tutorials are shown, the test sets the state each one needs: a
        // friend-point price on the first building's quest, or level data with complexity 1.
        if (name == "dc_quest_by_frendies")
        {
            QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Frendies = 1;
        }
        if (name == "dc_levelStar")
        {
            Match3Engine.LevelLoadController.Instance.currFieldData = new Match3Level.FieldData { complexity = 1 };
        }

        Assert.True(GameController.Instance.FUE.TryShowFUEConditionsByName(name));
        user.Wait(1);
        Assert.Contains(text, user.Look());
        // taps is the number of Next presses that the tutorial takes to close.
        for (int i = 0; i < taps; i++)
        {
            user.Tap("Next");
        }
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("GameFUEDialog"));
        // A second attempt to show the same tutorial fails, so each shows only once.
        Assert.False(GameController.Instance.FUE.TryShowFUEConditionsByName(name));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheJournalTabButtonsShowTheirTabs()
    {
        using var user = new User();
        user.Wait(3);
        user.OpenJournal();

        user.Tap("TabButtons/Shop");
        Assert.True(Journal.IsMyShopTabOpened);
        user.Tap("TabButtons/Friends");
        Assert.Contains("Alice", user.Look());
        user.Tap("TabButtons/StoryPhotos");
        user.Tap("TabButtons/HistoryPhotos");
        Assert.True(Journal.transform.Find("Tabs/HistoryPhotos").gameObject.activeSelf);
        user.Tap("TabButtons/Quests");
        Assert.Contains("Build the gazebo", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheHistoryPhotosTabShowsThePhotoLockedUntilItsFragmentsAreUnlocked()
    {
        using var user = new User();
        user.OpenJournal();

        user.Tap("TabButtons/HistoryPhotos");
        // The HistoryPhotos root holds exactly one photo, and its Lock is on until the fragments
        // are unlocked.
        UnityEngine.Transform photo = Journal.transform.Find("Tabs/HistoryPhotos/Root").Cast<UnityEngine.Transform>().Single();
        Assert.True(photo.Find("Lock").gameObject.activeSelf);
        Assert.DoesNotContain("The garden long ago", user.Look());

        HistoricalPhoto history = GameController.Instance.Journal.GetAllHistoricalPhotos().Single();
        GameController.Instance.Journal.UnlockPhotoFragments(history.fragments.ToList());
        // Switching tabs and back redraws the photo with its new state.
        user.Tap("TabButtons/Quests");
        user.Tap("TabButtons/HistoryPhotos");

        Assert.False(photo.Find("Lock").gameObject.activeSelf);
        Assert.True(photo.Find("Image").gameObject.activeSelf);
        string screen = user.Look();
        Assert.Contains("The garden long ago", screen);
        Assert.Contains("Collect the pieces to see the garden as it once was.", screen);

        // The unlocked fragments are read back from the save on the next start.
        user.Restart();
        Assert.All(GameController.Instance.Journal.GetAllHistoricalPhotos().Single().fragments, f => Assert.True(f.Unlocked));
        Assert.Empty(user.Exceptions);
    }
}
