/*
 * Drives garden plantations: linking scene plantations to plant data, watering, growth stages,
 * timers and rewards. Init must run first. It collects every Plantation in the scene, refreshes
 * each one and turns any stored reward counts into boosters shown in a popup. Watering and reward
 * collection need a reliable server time, and both use that time for lastPourTime and the watering
 * timer. Each linked Plantation calls UpdateTimer every frame. When a wait finishes, the
 * plantation is refreshed so its state becomes NeedWater.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlantationController : IGameUnit
{
    private const string FINAL_SKIN_NAME = "final";

    private const string PLANT_FRUIT_TREE = "FruitTree";
    private const string PLANT_WATERMELON = "Watermelon";
    private const string PLANT_PUMPKIN = "Pumpkin";

    /// <summary>
    /// Filled by Init. Lookups and refreshes before Init have no array to work on.
    /// </summary>
    private Plantation[] _plantations;

    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }

    public void Init()
    {
        // Collects every active Plantation in the loaded scene. Later lookups search only this
        // array.
        _plantations = Object.FindObjectsOfType<Plantation>();
        RefreshPlantations();
        ProcessCurrentUserRewards();
    }

    public void RefreshPlantation(Plantation plantation)
    {
        // A plantation with no id is logged and skipped.
        if (plantation == null || string.IsNullOrEmpty(plantation.id))
        {
            Debug.LogError("Fix plantation, please!");
            return;
        }

        var element = GameController.Instance.MagicBox.GetPlantElementByName(plantation.id);
        // Only unlocked plants are linked. Locked ones stay unlinked, so their plantation never
        // updates its timer.
        if (element != null && element.Locked == false)
        {
            plantation.plantElement = element;
            plantation.plCont = this;
            plantation.EnableUpdate(true);

            ProcessCurrentUserCompability(plantation);

            RecalculateTimer(element);
            RefreshPlantationIcon(element.currentPourState, plantation);
            ChangeGrowingStateByPourCount( element, plantation );
            
        }
    }

    private void ProcessCurrentUserCompability(Plantation plantation)
    {
        var plantationBuilding = GameController.Instance.Locations.GetBuildingByName(plantation.buildingName);

        // A plantation building that is not yet built is stepped to the "final" skin, so unlocked
        // plantations always show a built building.
        if (plantationBuilding != null && plantationBuilding.CurrentState != Building.State.Built)
        {
            plantationBuilding.StepProgress(FINAL_SKIN_NAME);
        }
    }


    private void ProcessCurrentUserRewards()
    {
        int totalRewardsCount = 0;
        
        foreach (var plantElement in GameController.Instance.MagicBox.GetAllPlantElements())
        {
            totalRewardsCount += plantElement.currentRewardCount;
        }
        // Without stored rewards there is nothing to convert and no popup.
        if (totalRewardsCount <= 0)
            return;

        // These names pair by index with the boosters below: FruitTree gives MixAndDouble, Pumpkin
        // gives TripleAndDouble and Watermelon gives DoubleIcecream.
        List<string> plantNames = new List<string>()
        {
            PLANT_FRUIT_TREE, 
            PLANT_PUMPKIN,
            PLANT_WATERMELON
        };
        List<BoosterType> boosters = new List<BoosterType>()
        {
            BoosterType.MixAndDouble,
            BoosterType.TripleAndDouble,
            BoosterType.DoubleIcecream
        };
        List<BaseReward> totalRewards = new List<BaseReward>();
        
        for (int i = 0; i < plantNames.Count; i++)
        {
            PlantElement plant = GameController.Instance.MagicBox.GetPlantElementByName (plantNames [i]);
            if (plant != null && plant.Locked == false && plant.currentRewardCount > 0)
            {
                var reward = CraftBooster (boosters [i], plant, plant.currentRewardCount);
                if (reward != null)
                {
                    totalRewards.Add (reward);
                }
            }
        }

        // The popup is queued at high priority among garden events rather than opened at once, and
        // it shows every reward gathered.
        GameController.Instance.GardenSceneGameEventsQueue.Enqueue(new ShowPopupGameEvent<UICraftedBoostersPopUp>("CraftedBoosters",
            (x) =>
            {
                x.SetData(totalRewards);
                x.OpenWindow();
            }, GameEventsPriority.High, string.Empty));
    }

    /// <summary>
    /// Zeroes the plant's reward count (rewardCount is its full count) and returns a booster reward
    /// of that amount. The first two boosters also take the same amount from Watermelon, floored at
    /// zero; for example, 3 from a watermelon holding 2 leaves 0. Any other booster type returns
    /// null.
    /// </summary>
    private BaseReward CraftBooster(BoosterType boosterType, PlantElement plant, int rewardCount)
    {
        switch (boosterType)
        {
            case BoosterType.MixAndDouble:
            {
                PlantElement wm = GameController.Instance.MagicBox.GetPlantElementByName(PLANT_WATERMELON);
                plant.currentRewardCount -= rewardCount;
                wm.currentRewardCount = Mathf.Clamp(wm.currentRewardCount - rewardCount, 0, int.MaxValue);
                return BaseReward.CreateRewardByType(RewardType.BoosterMixAndDouble, rewardCount);
            }

            case BoosterType.TripleAndDouble:
            {
                PlantElement wm = GameController.Instance.MagicBox.GetPlantElementByName(PLANT_WATERMELON);
                plant.currentRewardCount -= rewardCount;
                wm.currentRewardCount = Mathf.Clamp(wm.currentRewardCount - rewardCount, 0, int.MaxValue);
                return BaseReward.CreateRewardByType(RewardType.BoosterTripleAndDouble, rewardCount);
            }

            case BoosterType.DoubleIcecream:
            {
                plant.currentRewardCount -= rewardCount;
                return BaseReward.CreateRewardByType(RewardType.BoosterDoubleIcecream, rewardCount);
            }

            default:
                return null;
        }
    }

    public Plantation GetPlantationById(string id)
    {
        // SingleOrDefault returns null when no plantation has the id, and throws if two
        // plantations share it.
        return _plantations.SingleOrDefault(x => x.id == id);
    }

    /// <summary>
    /// Action of pour plantation
    /// </summary>
    public void PourPlantation(PlantElement plant, Plantation plantation)
    {
        GameServerTimerResult value = GameServer.Instance.GetServerTime();

        // Without a reliable server time, the lost connection dialog opens and the plant is left
        // unchanged.
        if ( value.status != GameServerTimerStatus.Reliable )
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.ActionRequireNetwork);
            return;
        }
         
        plant.lastPourTime = value.value;

        plant.currentPourCount += 1;

        // Reaching pourCount makes the reward ready. For example, with pourCount 5 the fifth pour
        // sets GetReward and earlier pours set BetweenPour.
        plant.currentPourState = plant.currentPourCount >= plant.pourCount
            ? PlantElement.PlantPourStatus.GetReward
            : PlantElement.PlantPourStatus.BetweenPour;

        RefreshPlantationIcon(plant.currentPourState, plantation);

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.OnPlantWatered(plant);
        }

        Debug.LogError("MAGIC BOX HAS BEEN DISABLED");
            
        StartQuestWhenPour(plant);
        // The coroutine runs on the plantation's own component, so the growth update is delayed
        // but still tied to that object.
        plantation.StartCoroutine(ChangeGrowingState(plant, plantation));
    }

    /// <summary>
    /// Change growing state by pour count of plant
    /// </summary>
    public void ChangeGrowingStateByPourCount(PlantElement plant, Plantation plantation)
    {
        var currentPourCount = plant.currentPourCount;

        // Picks the stage from the pour count. For example, with pourStep 3 and pourCount 6: 0
        // gives None, 1 to 2 give Start, 3 to 5 give Growing, and 6 or more give Finishing.
        if (currentPourCount == 0)
        {
            plantation.GrowingState = Plantation.PlantationGrowingState.None;
            ChangePlantsGrowingState(plant, plantation);
        }
        else if (currentPourCount < plant.pourStep)
        {
            plantation.GrowingState = Plantation.PlantationGrowingState.Start;
            ChangePlantsGrowingState(plant, plantation);
        }
        else if (currentPourCount < plant.pourCount)
        {
            plantation.GrowingState = Plantation.PlantationGrowingState.Growing;
            ChangePlantsGrowingState(plant, plantation);
        }
        else if (currentPourCount >= plant.pourCount)
        {
            plantation.GrowingState = Plantation.PlantationGrowingState.Finishing;
            ChangePlantsGrowingState(plant, plantation);
        }
    }

    /// <summary>
    /// Change growing state of plantation
    /// </summary>
    public void ChangePlantsGrowingState(PlantElement plant, Plantation plantation)
    {
        int stateIndex = (int)plantation.GrowingState;
        Plant[] plants = plantation.plants;
        // The seed level is kept within the plants array, from 0 to plants.Length - 1.
        plant.currentSeedLevel = Mathf.Clamp(plant.currentSeedLevel, 0, plants.Length - 1);

        // None resets every plant to stage 0. Other states apply stage index minus one to the
        // first CurrentSeedCount plants, so Growing (2) sets stage 1.
        if (stateIndex == 0)
        {
            for (int i = 0; i < plants.Length; i++)
            {
                plants[i].ChangeGrowingState(stateIndex);
            }
        }
        else
        {
            for (int i = 0; i < plant.CurrentSeedCount; i++)
            {
                plants[i].ChangeGrowingState(stateIndex - 1);
            }
        }
    }

    /// <summary>
    /// Recomputes the pour state from server time. GetReward overrides NeedWater, and NeedWater
    /// overrides BetweenPour.
    /// </summary>
    public void RecalculateTimer(PlantElement plant)
    {
        int value = GameServer.Instance.GetServerTime().value;

        plant.currentPourState = PlantElement.PlantPourStatus.BetweenPour;

        // A last pour time later than the server time is pulled back to now, so the wait cannot
        // exceed timeBetweenPour.
        if (plant.lastPourTime > value)
        {
            plant.lastPourTime = value;
        }

        // For example, with a last pour at 100, a wait of 60 and a current time of 170, 160 <= 170
        // so the plant needs water.
        if (plant.lastPourTime + plant.timeBetweenPour <= value)
        {
            plant.currentPourState = PlantElement.PlantPourStatus.NeedWater;
        }

        if (plant.currentPourCount >= plant.pourCount)
        {
            plant.currentPourState = PlantElement.PlantPourStatus.GetReward;
        }
    }

    public void TakeReward(PlantElement plant, Plantation plantation)
    {
        {
            GameServerTimerResult value = GameServer.Instance.GetServerTime();
            
            if ( value.status != GameServerTimerStatus.Reliable )
            {
                ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.ActionRequireNetwork);
                return;
            }

            var _window = UIMainController.Instance.GetWindow<UIGardenRewardWindow>("GardenRewardWindow");
            // Coins scale with seeds. For example, a rewardCount of 10 with 3 seeds pays 30.
            int rewardCount = plant.rewardCount * plant.CurrentSeedCount;
            var reward = BaseReward.CreateRewardByType(RewardType.Coins, rewardCount);
            _window.SetData(reward);
                
                // The reward is granted before the popup opens. The pour count resets only in the
                // popup's close callback.
                reward.ReceiveReward(new RecieveRewardData()
                {
                    dontRefreshUI = true
                });

                if (AnalyticsController.HasInstance)
                {
                    string source = string.Format ("plant_{0}", plant.Id);
                    AnalyticsController.Instance.TrackReward(reward, $"{source}", "location");
                }
                
            _window.OpenPopup( x =>                {
                    plant.currentPourCount = 0;
                    // Refreshing after the reset sets the growth stage back to None and recomputes
                    // the timer.
                    RefreshPlantation (plantation);
                    UIMainController.Instance.NotifyActiveWindows(new UIEventsPlantArgs()
                    {
                        eventType = UIEventType.PlantIconUpdated,
                        plantElement = plant
                    });
                
                    if(AnalyticsController.HasInstance)
                    {
                        AnalyticsController.Instance.OnPlantGaveReward(reward);
                    }
                });
        }
    }

    public void UpdateTimer(PlantElement plant)
    {
        // The timer is frozen while a cutscene action is running.
        if (!Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning)
        {
            if (plant != null && plant.Locked == false &&
                plant.currentPourState == PlantElement.PlantPourStatus.BetweenPour)
            {
                var time = GetRemainingTime(plant);
                float a = time;
                // This is progress toward the next watering, not the remaining time. For example,
                // 30 seconds left of a 60-second wait gives 1 - 30/60 = 0.5. The value is clamped
                // between 0.05 and 1.
                float progress = 1 - (a / plant.timeBetweenPour);
                plant.remainingTimeForNextPour = Mathf.Clamp(progress, 0.05f, 1);

                // At full progress the refresh sets NeedWater. The state then leaves BetweenPour,
                // so this branch stops running on later frames.
                if (Mathf.Approximately(plant.remainingTimeForNextPour, 1f))
                {
                    RefreshPlantation(GetPlantationById(plant.Id));
                    UIMainController.Instance.NotifyActiveWindows(new UIEventsPlantArgs()
                    {
                        eventType = UIEventType.PlantIconUpdated,
                        plantElement = plant
                    });
                }
            }
        }
    }

    /// <summary>
    /// Get remaining time before water state
    /// </summary>
    public int GetRemainingTime(PlantElement plant)
    {
        int value;
        
        var timerStatus = GameServer.Instance.GetServerTime();
        value = timerStatus.value;
            
        // Remaining seconds until the plant needs water, never below zero.
        var remainingTimeDiapason = plant.lastPourTime + plant.timeBetweenPour - value;
        return remainingTimeDiapason <= 0 ? 0 : remainingTimeDiapason;
    }

    /// <summary>
    /// Unlock plant and track it
    /// </summary>
    public void UnlockPlantation(PlantElement plant)
    {
        if (plant == null) return;
        plant.Locked = false;
        
        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.OnPlantUnlocked(plant);
        }
    }

    public void RefreshPlantationIcon(PlantElement.PlantPourStatus state, Plantation plantation)
    {
        Debug.LogError("RefreshPlantationIcon IS DEPRECATED!");
    }

    public UIPlantationIconsContainer PlantationIconsContainer
    {
        get
        {
            return !UIMainController.HasInstance()
                ? null
                : UIMainController.Instance.GetWindow<UIGameWindow>(UIMainController.HudElements.GameUI.ToString()).plantationIconsContainer;
        }
    }

    public void AddSeedToPlantation(string plantName)
    {
        var plant = GameController.Instance.MagicBox.GetPlantElementByName(plantName);
        if (plant != null)
        {
            // Raises the seed level by one. ChangePlantsGrowingState later keeps it within the
            // plantation's plant count.
            plant.currentSeedLevel++;
        }
    }

    /// <summary>
    /// True if at least one plant is unlocked; null entries are skipped.
    /// </summary>
    public bool CheckIfOnePlantationActive()
    {
        var plants = GameController.Instance.MagicBox.GetAllPlantElements();
        foreach (var plant in plants)
        {
            if (plant != null && plant.Locked == false)
            {
                return true;
            }
        }
        return false;
    }

    public void RefreshPlantations()
    {
        for (var i = 0; i < _plantations.Length; i++)
        {
            RefreshPlantation(_plantations[i]);
        }
    }

    public void StartQuestWhenPour(PlantElement plant)
    {
        // The watering reaction runs only when the character "Alice" exists.
        var character = GameController.Instance.Characters.GetCharacterByName("Alice");
        if (character != null)
        {
            character.CharacterAI.RunRandomSpecialAction(plant.questToStartId, false);
        }
    }

    private IEnumerator ChangeGrowingState(PlantElement plant, Plantation plantation)
    {
        // Waits one second, then keeps waiting while a cutscene is open before applying the new
        // growth stage.
        yield return new WaitForSeconds(1f);

        while (Assets.Scripts.Cutscene.ActionManager.Instance.IsCutSceneOpen)
        {
            yield return 0;
        }

        ChangeGrowingStateByPourCount(plant, plantation);
    }
}
