/*
 * Plays the first chapter's last quest from the journal and checks that the second location opens.
 * Earlier quests are marked complete by setting their status, and a key is added to pay for the
 * last one. After it completes, the test checks the chapter id, the loaded bundle, the meadow
 * ground's sprite and colour, and the journal's one listed quest. That quest is bought the same
 * way, and a restart must keep the meadow state.
 */
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// A chapter played to its end opens the next location.
public class ChapterTests
{
    private readonly ITestOutputHelper _out;

    public ChapterTests(ITestOutputHelper output)
    {
        _out = output;
    }

    /// <summary>
    /// The journal is fetched by its UI constant; its questsContainer's keys are the ids of the
    /// quests it lists.
    /// </summary>
    private static JournalDialog Journal => ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>(UIConstants.DIALOG_JOURNAL);

    /// <summary>
    /// Looked up again on each read, so after Restart it finds the new session's ground object.
    /// </summary>
    private static SpriteRenderer MeadowGround => GameObject.Find("Locations/Meadow/Ground").GetComponent<SpriteRenderer>();

    [Fact]
    public void TheFirstChaptersLastQuestEndsItIntoTheSecondLocation()
    {
        using var user = new User();
        user.Wait(3);
        // The first chapter played up to its last quest, and a key to buy it.
        foreach (string id in new[] { "Training_Welcome", "Training_FirstBuilding", "Training_Customize" })
        {
            QuestSystem.Instance.GetQuestByName(id).Status = Quest.State.Complete;
        }
        // Made Available so its Stars button can be tapped, without the quests before it being
        // played.
        QuestSystem.Instance.GetQuestByName("Training_Decorate").Status = Quest.State.Available;
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        // The second location is only preloaded, and in shadow.
        Assert.Null(MeadowGround.sprite);
        Assert.NotEqual(Color.white, MeadowGround.color);

        user.OpenJournal();
        user.Tap("Training_Decorate/Buttons/Stars");
        user.Wait(3);
        _out.WriteLine(user.Look());

        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_Decorate").Status);
        Assert.Equal("meadow", QuestSystem.Instance.CurrentChaperId);
        Assert.True(AssetBundlesLoader.Instance.IsAssetBundleLoaded("location2"));
        Assert.Equal("meadow_ground", MeadowGround.sprite.name);
        Assert.Equal(Color.white, MeadowGround.color);

        user.Tap("Journal");
        user.Wait(1);
        _out.WriteLine(user.Look());
        Assert.Contains("Clear the meadow", user.Look());
        Assert.Contains("Chapter 2: The meadow", user.Look());
        // Compared as a whole sequence, so this fails if any other quest is listed too.
        Assert.Equal(new[] { "Meadow_Clear" }, Journal.questsContainer._list.Keys);
        // It plays as the first chapter's did, for a key.
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        user.Tap("Meadow_Clear/Buttons/Stars");
        user.Wait(3);
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Meadow_Clear").Status);
        Assert.Equal(Quest.State.Available, QuestSystem.Instance.GetQuestByName("Meadow_Flowers").Status);

        // The next start comes back into the second location.
        user.Restart();
        // These checks only pass if the save kept the chapter and the reloaded scene re-applied
        // the meadow's sprite and colour.
        Assert.Equal("meadow", QuestSystem.Instance.CurrentChaperId);
        Assert.Equal("meadow_ground", MeadowGround.sprite.name);
        Assert.Equal(Color.white, MeadowGround.color);
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
