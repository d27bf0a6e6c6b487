using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The garden: buildings and their skins, the camera, the plantation, characters, passers and pets.
public class BuildingTests
{
    private readonly ITestOutputHelper _out;

    public BuildingTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static Building Gazebo => GameController.Instance.Locations.GetBuildingByName("Gazebo");

    private static bool Shows(string building, string skin) =>
        GameObject.Find("Locations/" + building + "/" + skin) != null && GameObject.Find("Locations/" + building + "/" + skin).activeSelf;

    [Fact]
    public void TheBuiltGazeboTappedOpensItsCustomizationWhereASkinIsBought()
    {
        using var user = new User();
        // Where the journal leads (the quest started there): the gazebo's quest, a timed build of 5 s.
        QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Duration = 5;
        QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Start(false, true);
        // Its cutscene's line waits for a tap.
        Assert.True(user.Until(() => user.Look().Contains("[Accept]"), 15));
        user.Tap("CharacterDialog/Accept");
        Assert.True(user.Until(() => Gazebo.CurrentState == Building.State.WaitingForButton, 15));
        Assert.Contains("[Gazebo]", user.Look());

        user.Tap("Gazebo");
        _out.WriteLine(user.Look());
        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Assert.Equal(Building.State.Customizeable, Gazebo.CurrentState);
        Assert.Contains("[Accept]", user.Look());

        // The last skin, 50 coins: refused with none.
        StorageController.Instance.Progress.Coins = 0;
        user.Tap("Skins/Skin");
        Assert.True(Shows("Gazebo", "gazebo_blue"));
        user.Tap("Accept");
        Assert.Equal(0, StorageController.Instance.Progress.Coins);
        Assert.False(Gazebo.SkinOptions["gazebo_blue"].Purchased);
        // The bank offers coins instead.
        Assert.Contains("[ShowOffers]", user.Look());
        user.Tap("BankPopup/Close");
        _out.WriteLine(user.Look());

        // The customization again, on a press of the gazebo, with 80 coins.
        StorageController.Instance.Progress.Coins = 80;
        user.Tap("Gazebo");
        user.Tap("Skins/Skin");
        user.Tap("Accept");
        _out.WriteLine(user.Look());
        Assert.Equal(30, StorageController.Instance.Progress.Coins);
        Assert.Equal("gazebo_blue", Gazebo.CurrentSkin);
        Assert.True(Shows("Gazebo", "gazebo_blue"));
        Assert.False(Shows("Gazebo", "gazebo_white"));
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheCameraPansZoomsAndFliesToABuilding()
    {
        using var user = new User();
        CameraController camera = GameController.Instance.GetMainCamera();
        Assert.True(camera.MainCamera.orthographic);
        Vector3 start = camera.transform.position;
        Assert.Equal(-10f, start.z);

        // A finger drawn 200 px to the left: the garden follows it, the camera goes right.
        user.Drag(540, 700, 340, 700);
        user.Wait(2);
        _out.WriteLine("after drag " + camera.transform.position);
        Assert.True(camera.transform.position.x > start.x + 1f);
        Assert.Equal(start.y, camera.transform.position.y, 1);

        // Far beyond the garden: held at its edge.
        user.Drag(1000, 700, 0, 700);
        user.Drag(1000, 700, 0, 700);
        user.Drag(1000, 700, 0, 700);
        user.Drag(1000, 700, 0, 700);
        user.Wait(2);
        _out.WriteLine("at the edge " + camera.transform.position);
        Assert.InRange(camera.transform.position.x, 10f, 20.01f);

        // The wheel, a notch each way.
        float size = camera.MainCamera.orthographicSize;
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        user.Wait(0.1f);
        Input.SetAxis("Mouse ScrollWheel", 0f);
        user.Wait(2);
        _out.WriteLine("zoomed " + camera.MainCamera.orthographicSize);
        Assert.True(camera.MainCamera.orthographicSize < size);
        size = camera.MainCamera.orthographicSize;
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        user.Wait(0.1f);
        Input.SetAxis("Mouse ScrollWheel", 0f);
        user.Wait(2);
        Assert.True(camera.MainCamera.orthographicSize > size);

        // The gazebo called: the camera flies to it.
        GameController.Instance.Locations.GetBuildingByName("Gazebo").Object.AimCamera();
        user.Wait(3);
        _out.WriteLine("at the gazebo " + camera.transform.position);
        Vector3 gazebo = GameObject.Find("Locations/Gazebo/IconAttachPoint").transform.position;
        Assert.Equal(gazebo.x, camera.transform.position.x, 1);
        Assert.Equal(gazebo.y, camera.transform.position.y, 1);
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void ThePumpkinBedWateredThreeTimesGrowsAndItsRewardPays()
    {
        using var user = new User();
        PlantationController plantations = GameController.Instance.Plantation;
        PlantElement pumpkin = GameController.Instance.MagicBox.GetPlantElementByName("Pumpkin");
        Plantation bed = plantations.GetPlantationById("Pumpkin");
        // Unlocked as Training_Decorate's action does; Alice is in the garden.
        plantations.UnlockPlantation(pumpkin);
        plantations.RefreshPlantation(bed);
        GameController.Instance.Characters.CreateCharacterInScene("Alice", Vector3.zero, Vector3.zero);
        user.Wait(1);

        // Three pours, as the bed's water button gives them.
        for (int i = 0; i < 3; i++)
        {
            plantations.PourPlantation(pumpkin, bed);
            user.Wait(2);
        }
        Assert.Equal(PlantElement.PlantPourStatus.GetReward, pumpkin.currentPourState);
        Assert.Equal(Plantation.PlantationGrowingState.Finishing, bed.GrowingState);
        Assert.True(GameObject.Find("Locations/PumpkinBed/Plant/Ripe").activeSelf);

        int coins = StorageController.Instance.Progress.Coins;
        plantations.TakeReward(pumpkin, bed);
        user.Wait(1);
        _out.WriteLine(user.Look());
        Assert.Contains("[Take]", user.Look());
        user.Tap("Take");
        Assert.Equal(coins + 10, StorageController.Instance.Progress.Coins);
        Assert.Equal(0, pumpkin.currentPourCount);
        Assert.DoesNotContain("[Take]", user.Look());
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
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
        Assert.True(user.PlacesSeen(() => passer != null ? passer.transform : null, 8) > 3);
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
        user.OpenJournal();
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

        // Its walk picks a point at random, its own among them (then it rests 3 s): watched long enough for a walk.
        Assert.True(user.PlacesSeen(() => cat.transform, 20) > 3);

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
    public void TheSparrowFliesOnceTheBirdSeederQuestIsDoneLeavesAndFliesAgainAfterARestart()
    {
        using var user = new User();
        Transform sparrow = GameObject.Find("Locations/Sparrow/Bird").transform;
        Vector3 start = sparrow.position;
        user.Wait(3);
        Assert.Equal(start, sparrow.position);

        // The bird seeder quest, the second chapter's last, bought from the journal.
        user.SkipToTheBirdSeeder();
        GameController.Instance.CurrencyGetter.FindForKeys().AddKeys(1);
        user.OpenJournal();
        user.Tap("L1D3Q8BirdSeeder/Buttons/Stars");
        Assert.True(user.PlacesSeen(() => sparrow, 40) > 5);
        // At its last point it leaves the garden.
        Assert.True(sparrow == null);
        Assert.Null(GameObject.Find("Locations/Sparrow"));

        // The next start keeps the quest done, and the sparrow flies again.
        user.Restart();
        Assert.True(QuestSystem.Instance.IsQuestCompleted("L1D3Q8BirdSeeder"));
        Assert.True(user.PlacesSeen(() => GameObject.Find("Locations/Sparrow/Bird")?.transform, 10) > 5);
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
