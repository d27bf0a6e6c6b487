using Assets.Scripts.Quests;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Issue15bTests
{
    private readonly ITestOutputHelper _out;

    public Issue15bTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static void WaitForPasser(User user)
    {
        for (int i = 0; i < 50 && GameController.Instance.Characters.GetCharacterByName("Neighbour") == null; i++)
        {
            user.Wait(0.5f);
        }
    }

    [Fact]
    public void APasserWalksThroughTheGardenAndComesBack()
    {
        using var user = new User();
        CharactersController characters = GameController.Instance.Characters;
        // The passers' first spawn comes 10 to 20 s after the garden loads.
        WaitForPasser(user);
        var passer = characters.GetCharacterByName("Neighbour");
        Assert.NotNull(passer);
        Assert.True(passer.CharacterAI.isOutsideCharacter);
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 8 && passer != null; i++)
        {
            seen.Add(passer.transform.position);
            user.Wait(1);
        }
        _out.WriteLine(string.Join(" ", seen));
        Assert.True(seen.Count > 3);
        // At the house the passer leaves the garden, and another comes later.
        Assert.True(passer == null);
        WaitForPasser(user);
        Assert.NotNull(characters.GetCharacterByName("Neighbour"));
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ACatBoughtFromTheShopsAnimalsAppearsInTheGardenAndWalks()
    {
        using var user = new User();
        StorageController.Instance.Progress.Coins = 100;
        user.Tap("Journal");
        user.Wait(1);
        // The row's spawn brings the coins tutorial, closed by a tap.
        user.Tap("Next");
        user.Tap("TabButtons/Shop");
        Assert.Contains("[cat]", user.Look());
        Assert.Contains("\"40\"", user.Look());

        user.Tap("cat/Price");
        user.Wait(1);
        user.Tap("ConfirmPurchaseDialog/Buy");
        user.Wait(2);
        _out.WriteLine(user.Look());
        Assert.Equal(60, StorageController.Instance.Progress.Coins);
        Assert.False(GameController.Instance.MagicBox.GetShopElementById("cat").Locked);
        var cat = GameController.Instance.Characters.GetCharacterByName("Cat");
        Assert.IsType<PetCharacter>(cat);
        Assert.True(cat.gameObject.activeInHierarchy);
        user.Tap("FullscreenEffectDialog/Close");

        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 10; i++)
        {
            seen.Add(cat.transform.position);
            user.Wait(1);
        }
        _out.WriteLine(string.Join(" ", seen));
        Assert.True(seen.Count > 3);

        // Kept in the save: the cat is there after a restart.
        user.Restart();
        Assert.NotNull(GameController.Instance.Characters.GetCharacterByName("Cat"));
        Assert.False(GameController.Instance.MagicBox.GetShopElementById("cat").Locked);
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AliceGardenerOutfitFromTheWardrobeIsPreviewedAndBought()
    {
        using var user = new User();
        // Before Alice comes (the first building's quest) her outfit can't be tried on.
        user.Tap("Wardrobe");
        user.Tap("Gardener");
        user.Wait(3);
        Assert.DoesNotContain("[Accept]", user.Look());
        user.Tap("WardrobeDialog/Close");
        GardenTests.PlayQuest("Training_FirstBuilding");
        user.Wait(1);
        StorageController.Instance.Progress.Coins = 100;
        var alice = GameController.Instance.Characters.GetCharacterByName("Alice");

        user.Tap("Wardrobe");
        user.Wait(1);
        _out.WriteLine(user.Look());
        Assert.Contains("[Gardener]", user.Look());
        Assert.Contains("\"25\"", user.Look());

        // The locked outfit: the camera flies to Alice and the preview shows her in it.
        user.Tap("Gardener");
        user.Wait(3);
        _out.WriteLine(user.Look());
        Assert.Null(ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("WardrobeDialog"));
        Assert.True(Object.FindObjectOfType<PreviewDialog>().gameObject.activeInHierarchy);
        Assert.Equal("Gardener", alice.GetActiveSkinName());

        user.Tap("PreviewDialog/Window/Accept");
        user.Wait(1);
        _out.WriteLine(user.Look());
        Assert.Equal(75, StorageController.Instance.Progress.Coins);
        Assert.False(GameController.Instance.MagicBox.GetShopElementById("Gardener").Locked);
        Assert.Equal("Gardener", alice.GetActiveSkinName());
        Assert.True(alice.transform.Find("Gardener").gameObject.activeSelf);
        Assert.False(alice.transform.Find("Default").gameObject.activeSelf);
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheSparrowFliesOnceTheBirdSeederQuestIsDoneAndLeaves()
    {
        using var user = new User();
        Transform sparrow = GameObject.Find("Locations/Sparrow/Bird").transform;
        Vector3 start = sparrow.position;
        user.Wait(3);
        Assert.Equal(start, sparrow.position);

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
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 40 && sparrow != null; i++)
        {
            seen.Add(sparrow.position);
            user.Wait(1);
        }
        _out.WriteLine(string.Join(" ", seen));
        Assert.True(seen.Count > 5);
        // At its last point it leaves the garden.
        Assert.True(sparrow == null);
        Assert.Null(GameObject.Find("Locations/Sparrow"));
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
