using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

// The garden's characters and pieces after the quests and purchases that bring them, and over a restart.
public class GardenCharacterTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static Quest FirstBuilding => QuestSystem.Instance.GetQuestByName("Training_FirstBuilding");

    // The first building bought with a key in the journal; its cutscene shows Alice's line.
    private static void BuyFirstBuilding(User user)
    {
        user.Wait(3);
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        user.Tap("Journal");
        user.Wait(1);
        // The row's spawn brings the coins tutorial, closed by a tap.
        user.Tap("Next");
        user.Tap("Training_FirstBuilding/Buttons/Stars");
        Assert.True(user.Until(() => user.Look().Contains("[Accept]"), 15));
    }

    // The places a transform is seen at, once a second.
    private static int PlacesSeen(User user, System.Func<Transform> target, int seconds)
    {
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < seconds && target() != null; i++)
        {
            seen.Add(target().position);
            user.Wait(1);
        }
        return seen.Count;
    }

    private static Transform Alice => GameController.Instance.Characters.GetCharacterByName("Alice").transform;

    [Fact]
    public void AliceWalksByHerselfAfterTheFirstBuildingAndAfterARestart()
    {
        using var user = new User();
        BuyFirstBuilding(user);
        user.Tap("CharacterDialog/Accept");
        Assert.True(user.Until(() => FirstBuilding.Status == Quest.State.Complete, 15));

        Assert.True(PlacesSeen(user, () => Alice, 20) > 5);

        // The next start plays the following quest, the gazebo's customization, which Alice waits for.
        user.Restart();
        user.Tap("Decline");
        Assert.True(PlacesSeen(user, () => Alice, 20) > 5);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheSparrowFliesAgainAfterARestart()
    {
        using var user = new User();
        // The bird seeder quest, the second chapter's last, bought from the journal.
        foreach (string id in new[] { "Training_Welcome", "Training_FirstBuilding", "Training_Customize", "Training_Decorate" })
        {
            QuestSystem.Instance.GetQuestByName(id).Status = Quest.State.Complete;
        }
        QuestSystem.Instance.GetCurrentChapter().NextDay();
        user.Wait(3);
        QuestSystem.Instance.GetQuestByName("Meadow_Clear").Status = Quest.State.Complete;
        QuestSystem.Instance.GetQuestByName("Meadow_Flowers").Status = Quest.State.Complete;
        QuestSystem.Instance.GetQuestByName("L1D3Q8BirdSeeder").Status = Quest.State.Available;
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        user.Tap("Journal");
        user.Wait(1);
        user.Tap("Next");
        user.Tap("L1D3Q8BirdSeeder/Buttons/Stars");
        Assert.True(user.Until(() => QuestSystem.Instance.IsQuestCompleted("L1D3Q8BirdSeeder"), 15));

        user.Restart();
        Assert.True(QuestSystem.Instance.IsQuestCompleted("L1D3Q8BirdSeeder"));
        Assert.True(PlacesSeen(user, () => GameObject.Find("Locations/Sparrow/Bird")?.transform, 10) > 5);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheBenchBoughtInTheShopTappedInTheGardenOpensItsCustomization()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 150;
        user.Tap("Journal");
        user.Wait(1);
        user.Tap("Next");
        user.Tap("TabButtons/Shop");
        user.Tap("bench/Price");
        user.Wait(1);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);
        user.Tap("FullscreenEffectDialog/Close");
        user.Tap("JournalDialog/Close");
        user.Wait(1);
        Assert.Contains("[Bench]", user.Look());

        user.Tap("Bench");
        user.Wait(1);

        Assert.True(Dialogs.GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog").IsOpened);
        // The bench's other skin, at its price.
        Assert.Contains("\"30\"", user.Look());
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
