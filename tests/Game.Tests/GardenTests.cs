using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

// The garden's jobs, on the data in src/Resources (quests.xml and the stage assets of its quests,
// buildings.xml, journal.xml, NavigationPoints, LocationAssets/Alice).
public class GardenTests
{
    // The game started as the Player starts it (its first quest played), on a fresh device or the one at dataPath.
    public static void StartGarden(string dataPath = null) => new User(dataPath: dataPath);

    // A quest, started as the journal starts a bought one, runs to its end.
    public static void PlayQuest(string id, Action<Vector3> onFrame = null)
    {
        QuestSystem.Instance.GetQuestByName(id).Start(false, true);
        for (int i = 0; i < 100 && ActionManager.Instance.IsRunning; i++)
        {
            EngineLoop.Step(0.1f);
            // The cutscene's line waits for a tap.
            if (UnityEngine.Object.FindObjectsOfType<CharacterDialog>().Any(x => x.transform.Find("Accept").gameObject.activeSelf))
            {
                User.Current.Tap("CharacterDialog/Accept");
            }
            var alice = GameController.Instance.Characters.GetCharacterByName("Alice");
            if (alice != null)
            {
                onFrame?.Invoke(alice.transform.position);
            }
        }
    }

    [Fact]
    public void CharacterWalksTheFoundPathAroundALockedWaypointToItsTarget()
    {
        StartGarden();
        float highest = float.MinValue;
        bool atHouse = false;

        // The quest's GoToAction sends Alice from the gate to the house while the fountain between
        // them stays locked until this very quest is complete: the way goes over the lawn (y 5, not 0).
        // Her own walk starts at the quest's end.
        PlayQuest("Training_FirstBuilding", p =>
        {
            highest = Mathf.Max(highest, p.y);
            atHouse |= p == new Vector3(10f, 0f, 0f);
        });

        Assert.True(highest > 4.5f);
        Assert.True(atHouse);
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
    }

    [Fact]
    public void BuildingTakesTheSkinItsQuestBuildsThenTheOneBought()
    {
        StartGarden();
        Building gazebo = GameController.Instance.Locations.GetBuildingByName("Gazebo");
        Func<string[]> shown = () => gazebo.Object.buildingSkins.Where(x => x.activeSelf).Select(x => x.name).ToArray();
        Assert.Equal(Building.State.Default, gazebo.CurrentState);
        Assert.Equal(new[] { "gazebo_ruin" }, shown());
        PlayQuest("Training_FirstBuilding");
        Assert.Equal(Building.State.Built, gazebo.CurrentState);
        Assert.Equal(new[] { "gazebo_frame" }, shown());

        gazebo.MakeCustomizeable();
        BuildingSkinOption blue = gazebo.GetBuildingSkinOptionById("gazebo_blue");
        GameController.Instance.CurrencyGetter.FindForCoins().AddCoins(blue.Price);
        int coins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
        Assert.False(gazebo.TryUpdateCustomization(blue));
        Assert.True(gazebo.UnlockCustomiazation(blue));
        Assert.True(gazebo.TryUpdateCustomization(blue));
        Assert.Equal(coins - blue.Price, GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins));
        Assert.Equal(new[] { "gazebo_blue" }, shown());
    }

    [Fact]
    public void JournalReadsItsDataAndKeepsWhatIsUnlockedOverARestart()
    {
        string data = Directory.CreateTempSubdirectory().FullName;
        StartGarden(data);
        JournalController journal = GameController.Instance.Journal;
        Assert.True(journal.GetAllJournalFriends().Single(x => x.Id == "friend_alice").Unlocked);
        Assert.Equal(new[] { "story_1" }, journal.GetAllStoryPhotos().Select(x => x.Id));
        Assert.Empty(journal.GetUnlockedStoryPhotos());
        Assert.Equal("history_1", journal.GetCurrentHistoricalPhotoId());

        journal.UnlockStoryPhoto("story_1");
        StartGarden(data);

        Assert.Equal(new[] { "story_1" }, GameController.Instance.Journal.GetUnlockedStoryPhotos().Select(x => x.Id));
    }

    [Fact]
    public void JournalTabsListTheShippedStoryPhotoAndFriendAsSaved()
    {
        StartGarden();
        var journal = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);
        UIMainController.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI).ForceOpenJournal();
        journal.OpenStoryPhotoTab(true);
        UIStoryPhoto photo = journal.GetComponentInChildren<UIStoryPhotosContainer>().GetAllItems()["story_1"];
        Assert.True(photo.gameObject.activeInHierarchy);
        Assert.True(photo.goLocked.activeSelf);
        Assert.False(photo.photoImage.enabled);

        journal.OpenJournalFriendsTab(true);
        UIJournalFriend friend = journal.GetComponentInChildren<UIJournalFriendsContainer>().GetAllItems()["friend_alice"];
        Assert.True(friend.gameObject.activeInHierarchy);
        Assert.Equal(friend.Origin.LocalizedName, friend.NametextElement.text);
    }
}
