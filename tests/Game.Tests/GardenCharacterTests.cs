using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

// Alice after the first building's quest that brings her, and that quest quit during its cutscene, over a restart.
public class GardenCharacterTests
{
    private static Quest FirstBuilding => QuestSystem.Instance.GetQuestByName("Training_FirstBuilding");

    // The first building bought with a key in the journal; its cutscene shows Alice's line.
    private static void BuyFirstBuilding(User user)
    {
        user.Wait(3);
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        user.OpenJournal();
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        Assert.True(user.Until(() => user.Look().Contains("[Accept]"), 15));
    }

    private static Transform Alice => GameController.Instance.Characters.GetCharacterByName("Alice").transform;

    [Fact]
    public void AliceWalksByHerselfAfterTheFirstBuildingAndAfterARestart()
    {
        using var user = new User();
        BuyFirstBuilding(user);
        user.Tap("CharacterDialog/Accept");
        Assert.True(user.Until(() => FirstBuilding.Status == Quest.State.Complete, 15));

        Assert.True(user.PlacesSeen(() => Alice, 20) > 5);

        // The next start plays the following quest, the gazebo's customization, which Alice waits for.
        user.Restart();
        user.Tap("Decline");
        Assert.True(user.PlacesSeen(() => Alice, 20) > 5);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AliceWalksByHerselfInTheMeadowAndAfterARestartThere()
    {
        using var user = new User();
        QuestPriceAndRewardTests.PlayIntoTheMeadow(user);

        Assert.True(user.PlacesSeen(() => Alice, 20) > 5);
        user.Restart();
        Assert.True(user.PlacesSeen(() => Alice, 20) > 5);
        Assert.DoesNotContain(user.Log, l => l.Contains("AliceDefaultIdle_meadow not found"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AQuestQuitDuringItsCutsceneGoesOnAfterARestartWithoutASecondStar()
    {
        using var user = new User();
        BuyFirstBuilding(user);
        Assert.Equal(0, GameController.Instance.GetStars());

        // Quit in the cutscene: the next start plays it again, for the star spent.
        user.Restart();
        Assert.True(user.Until(() => user.Look().Contains("[Accept]"), 15));
        Assert.Contains("Let's build a gazebo", user.Look());
        user.Tap("CharacterDialog/Accept");
        Assert.True(user.Until(() => FirstBuilding.Status == Quest.State.Complete, 15));
        user.Wait(1);
        Assert.Equal(0, GameController.Instance.GetStars());

        // Done, it plays no more.
        user.Restart();
        Assert.DoesNotContain("Let's build a gazebo", user.Look());
        Assert.Equal(Quest.State.Complete, FirstBuilding.Status);
        Assert.Empty(user.Exceptions);
    }
}
