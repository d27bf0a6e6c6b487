using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The garden's jobs, on the data in src/Resources (quests.xml and the stage assets of its quests,
// buildings.xml, journal.xml, NavigationPoints, LocationAssets/Alice).
public class GardenTests
{
    // The game's own loader (GameLoader) without its server branches: the initial bundles with the
    // dialogs, and the garden scene.
    private sealed class OfflineLoader : IGameLoader
    {
        public void Load(Action callback)
        {
            var bundles = new LoadInitialBundlesOperation();
            var scene = new LoadSceneOperation();
            bundles.Do();
            scene.Do();
            bundles.Done(() => ResourceLocator.RegisterDialogs(Resources.Load<DialogDataBase>("DialogDataBase"),
                () => ManagerLocator.Get<IDialogManager>().ProccessDialogs()));
            Promise.All(bundles, scene).Done(callback);
        }

        public float GetProgressValue() => 1f;
    }

    private static void Spawn(string scene, string root, string tag = null)
    {
        var prefab = Resources.Load<GameObject>("Scenes/" + scene + "/" + root);
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        if (tag != null)
        {
            go.tag = tag;
        }
    }

    private static void BuildGarden(Scene scene)
    {
        if (scene.name == "GardenScene")
        {
            Spawn("GardenScene", "Locations");
            Spawn("GardenScene", "MainCamera", "MainCamera");
            Spawn("GardenScene", "Characters", "CharTag");
        }
    }

    public static string NewDataPath()
    {
        string dir = Path.Combine(Path.GetTempPath(), "garden-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Starts the game as the menu scene's bootstrapper does (its dialogs, SceneLoader.LoadGame, then
    // GameController.FullReset) and runs until the garden is shown; saves go to dataPath.
    public static void StartGarden(string dataPath = null)
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath ?? NewDataPath());
        // A new process: the save storage (a plain static, holding its path and the last save) anew.
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The bootstrapper holding the dialogs stays for the whole game, as its Awake has it.
        var bootstrapper = new GameObject("MainBootstrapper");
        UnityEngine.Object.DontDestroyOnLoad(bootstrapper);
        ManagerLocator.Register<IDialogManager>(new DialogManager(bootstrapper.transform));
        ResourceLocator.RegisterFromResDialogs(Resources.Load<DialogDataBase>("DialogsFromResources"));
        Spawn("MenuScene", "GameController");
        Spawn("MenuScene", "UIMain");
        bool loaded = false;
        SceneManager.OnSceneBuilding += BuildGarden;
        try
        {
            SceneLoader.Instance.LoadGame(new OfflineLoader(), () =>
            {
                GameController.Instance.FullReset();
                loaded = true;
            });
            for (int i = 0; i < 100 && !loaded; i++)
            {
                EngineLoop.Step(0.1f);
            }
        }
        finally
        {
            SceneManager.OnSceneBuilding -= BuildGarden;
        }
        Assert.True(loaded);
        EngineLoop.Run(2);
    }

    // The first quest, started when the garden was shown, plays its one-second pause.
    public static void PlayWelcome()
    {
        EngineLoop.Step(1.1f);
        EngineLoop.Run(5);
    }

    // A quest, started as the journal starts a bought one, runs to its end.
    public static void PlayQuest(string id, Action<Vector3> onFrame = null)
    {
        QuestSystem.Instance.GetQuestByName(id).Start(false, true);
        for (int i = 0; i < 100 && ActionManager.Instance.IsRunning; i++)
        {
            EngineLoop.Step(0.1f);
            // The cutscene's line waits for a tap.
            var accept = UnityEngine.Object.FindObjectsOfType<CharacterDialog>().Select(x => x.transform.Find("Accept")).FirstOrDefault(x => x.gameObject.activeSelf);
            accept?.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var alice = GameController.Instance.Characters.GetCharacterByName("Alice");
            if (alice != null)
            {
                onFrame?.Invoke(alice.transform.position);
            }
        }
    }

    [Fact]
    public void QuestStartsRunsItsActionsInOrderAndUnlocksTheNextOne()
    {
        StartGarden();
        Quest welcome = QuestSystem.Instance.GetQuestByName("Training_Welcome");
        Quest next = QuestSystem.Instance.GetQuestByName("Training_FirstBuilding");

        // Shown, the garden started its first quest: the pause plays, the completion waits for it.
        Assert.True(ActionManager.Instance.IsRunning);
        Assert.Equal(Quest.State.Available, welcome.Status);
        Assert.Equal(Quest.State.Locked, next.Status);

        PlayWelcome();
        Assert.False(ActionManager.Instance.IsRunning);
        Assert.Equal(Quest.State.Complete, welcome.Status);
        Assert.Equal(Quest.State.Available, next.Status);
    }

    [Fact]
    public void CharacterWalksTheFoundPathAroundALockedWaypointToItsTarget()
    {
        StartGarden();
        PlayWelcome();
        float highest = float.MinValue;

        // The quest's GoToAction sends Alice from the gate to the house while the fountain between
        // them stays locked until this very quest is complete: the way goes over the lawn (y 5, not 0).
        PlayQuest("Training_FirstBuilding", p => highest = Mathf.Max(highest, p.y));

        Assert.True(highest > 4.5f);
        Assert.Equal(new Vector3(10f, 0f, 0f), GameController.Instance.Characters.GetCharacterByName("Alice").transform.position);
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

        PlayWelcome();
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
        string data = NewDataPath();
        StartGarden(data);
        JournalController journal = GameController.Instance.Journal;
        Assert.True(journal.GetAllJournalFriends().Single(x => x.Id == "friend_alice").Unlocked);
        Assert.Equal(new[] { "story_1" }, journal.GetAllStoryPhotos().Select(x => x.Id));
        Assert.Empty(journal.GetUnlockedStoryPhotos());
        Assert.Equal("history_1", journal.GetCurrentHistoricalPhotoId());

        PlayWelcome();
        journal.UnlockStoryPhoto("story_1");
        StartGarden(data);

        Assert.Equal(new[] { "story_1" }, GameController.Instance.Journal.GetUnlockedStoryPhotos().Select(x => x.Id));
    }

    [Fact]
    public void PlantationUnlockedByAQuestShowsTheGrowthOfItsPours()
    {
        StartGarden();
        PlantationController plantations = GameController.Instance.Plantation;
        Plantation bed = plantations.GetPlantationById("Pumpkin");
        PlantElement pumpkin = GameController.Instance.MagicBox.GetPlantElementByName("Pumpkin");
        Func<string> shown = () => bed.plants[0].growingStages.Single(x => x.activeSelf).name;
        Assert.True(pumpkin.Locked);
        PlayWelcome();
        PlayQuest("Training_FirstBuilding");

        PlayQuest("Training_Decorate");
        Assert.False(pumpkin.Locked);
        Assert.Same(pumpkin, bed.plantElement);
        Assert.Equal(Building.State.Built, GameController.Instance.Locations.GetBuildingByName("PumpkinBed").CurrentState);
        Assert.Equal(PlantElement.PlantPourStatus.NeedWater, pumpkin.currentPourState);
        Assert.Equal(Plantation.PlantationGrowingState.None, bed.GrowingState);

        // Watering needs the server's time, not reliable without a server: nothing is poured.
        plantations.PourPlantation(pumpkin, bed);
        Assert.Equal(0, pumpkin.currentPourCount);

        // Pours as saved progress brings them back: two of three grow it, three ripen it.
        pumpkin.currentPourCount = 2;
        plantations.RefreshPlantation(bed);
        Assert.Equal(Plantation.PlantationGrowingState.Growing, bed.GrowingState);
        Assert.Equal("Growing", shown());
        pumpkin.currentPourCount = 3;
        plantations.RefreshPlantation(bed);
        Assert.Equal(Plantation.PlantationGrowingState.Finishing, bed.GrowingState);
        Assert.Equal(PlantElement.PlantPourStatus.GetReward, pumpkin.currentPourState);
        Assert.Equal("Ripe", shown());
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
