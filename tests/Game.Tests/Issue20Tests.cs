using System.Linq;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class Issue20Tests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static JournalDialog Journal => Dialogs.GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);

    [Fact]
    public void TheWelcomeQuestPlaysByItselfOnceTheGardenShows()
    {
        using var user = new User();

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

        user.Tap("Journal");
        user.Wait(1);
        // The row's spawn brings the coins tutorial, closed by a tap.
        user.Tap("Next");
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        user.Wait(2);

        var cutscene = Dialogs.GetStaticDialog<CharacterDialog>(UIConstants.DIALOG_CHARACTER_DIALOGUE);
        Assert.True(cutscene.IsOpened);
        string screen = user.Look();
        Assert.Contains("Let's build a gazebo", screen);
        Assert.Contains("[Accept]", screen);
        user.Tap("Accept");
        user.Wait(5);

        Assert.False(ActionManager.Instance.IsRunning);
        Assert.False(cutscene.IsOpened);
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Assert.Equal(new Vector3(10f, 0f, 0f), GameController.Instance.Characters.GetCharacterByName("Alice").transform.position);

        user.Tap("Journal");
        user.Wait(1);
        Assert.Contains("Plant pumpkins", user.Look());
        Assert.Equal(new[] { "Training_Decorate" }, Journal.questsContainer._list.Keys);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void StarsWithNoKeyOpensNotEnoughKeysDialog()
    {
        using var user = new User();
        user.Wait(3);

        user.Tap("Journal");
        user.Wait(1);
        // The row's spawn brings the coins tutorial, closed by a tap.
        user.Tap("Next");
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        user.Wait(1);

        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("NotEnoughKeysDialog"));
        Assert.False(Journal.IsOpened);
        user.Tap("NotEnoughKeysDialog/Continue");
        user.Wait(1);
        Assert.True(Dialogs.GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED).IsOpened);
        Assert.Empty(user.Exceptions);
    }
}
