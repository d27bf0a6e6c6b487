/*
 * Plays a level from the garden to a win and follows the game back to the garden. It checks the
 * move to the next level, the coins and key paid, the journal's quest and the next Play button.
 * The setup reuses another test's steps, and the board is repainted before each move so the
 * outcome does not depend on random chips.
 */
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class LevelLoopTests
{
    [Fact]
    public void LevelPlayedFromTheGardenAndWonReturnsToTheGardenOneLevelOnWithItsReward()
    {
        // Running the other test leaves a level started from the garden's level window. The level
        // number, chapter, coins and keys are then recorded before play.
        new UiTests().PlayInTheGardenShowsTheLevelWindowWhosePlayButtonStartsTheLevel();
        var game = GameController.Instance;
        int level = Match3Engine.LevelLoadController.CurrentLevel;
        var chapter = QuestSystem.Instance.GetCurrentChapter();
        int coins = game.CurrencyGetter.GetCurrency(CrossCurrency.Coins), keys = game.GetStars();
        User.Current.Tap("FUEPlayer/Tap");
        // Up to four moves are played, stopping once the session logic reports the level finished.
        // Each move repaints the board so that the swap of columns 2 and 3 makes a match in the
        // bottom row.
        for (int i = 0; i < 4 && !Match3Engine.SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
            Match3Tests.Drag(2, 0, 3, 0);
            Match3Tests.Settle();
        }
        EngineLoop.Run(600);
        User.Current.Tap("StreakCongratulationsDialog/Close");
        var complete = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("CompleteLevelDialog");

        // The coin text is read before Continue, while the completion dialog still exists.
        string shown = complete.transform.Find("Coins").GetComponent<TMPro.TMP_Text>().text;
        User.Current.Tap("CompleteLevelDialog/Continue");
        User.Current.Until(() => SceneLoader.Instance.CurrentSceneName == GameConstants.GARDEN_SCENE);
        User.Current.Wait(0.5f);

        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.False(game.isMatch3Mode);
        Assert.False(Match3Engine.SessionAssistant.Instance.isPlaying);
        Assert.Equal(level + 1, game.CurrentMatch3Getter.GetMatch3Level());
        // The level's coins, shown and paid; the events' packs for the level may come on top.
        int levelCoins = Match3Engine.LevelLoadController.Instance.GetLevelBalance(level).coins;
        Assert.Equal("+ " + levelCoins, shown);
        // The check uses at least, not equal, because event packs may add coins. The key itself
        // must be exactly one.
        Assert.True(game.CurrencyGetter.GetCurrency(CrossCurrency.Coins) >= coins + levelCoins);
        Assert.Equal(keys + 1, game.GetStars());
        Assert.True(PathfinderManager.Instance.gameObject.activeInHierarchy);
        Assert.Same(chapter, QuestSystem.Instance.GetCurrentChapter());
        // The loading screen has gone and the journal shows the quest the won key pays for.
        Assert.True(UIMainController.Instance.GetWindow<UISceneLoadingScreen>(UIConstants.WINDOW_SCENE_LOADING_SCREEN).IsWindowCompletelyClosed());
        var dialogs = ManagerLocator.Get<IDialogManager>();
        var journal = dialogs.GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);
        Assert.True(journal.IsOpened);
        Assert.True(journal.questsContainer._list["Training_FirstBuilding"].ButtonStarsComplete.gameObject.activeInHierarchy);
        bool atHouse = false;
        // The callback sets the flag when any position passed to it equals (10, 0, 0).
        GardenTests.PlayQuest("Training_FirstBuilding", p => atHouse |= p == new Vector3(10f, 0f, 0f));
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Assert.True(atHouse);

        User.Current.Tap("Play");
        Assert.True(dialogs.GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED).IsOpened);
    }
}
