/// <summary>
/// Reward that unlocks a plant found by its id in the magic box. It then notifies open windows with
/// MagicBoxUpdated and queues a RunZeroQuestsGameEvent for the garden scene.
/// </summary>
public class BuildingReward : BaseReward
{
    public BuildingReward(string buildingId)
    {
        BuildingId = buildingId;
    }
    
    public string BuildingId { get; private set; }

    public override bool IsReceivableFromDCh()
    {
        PlantElement plant = MonoSingleton<GameController>.Instance.MagicBox.GetPlantElementByName(BuildingId);
        // Unknown ids are never receivable from a daily challenge; known ones are receivable only
        // while still locked.
        if (plant == null)
        {
            return false;
        }

        return plant.Locked;
    }
    
    public override void ReceiveReward(RecieveRewardData recieveData = new RecieveRewardData())
    {
        PlantElement plant = MonoSingleton<GameController>.Instance.MagicBox.GetPlantElementByName(BuildingId);
        MonoSingleton<GameController>.Instance.Plantation.UnlockPlantation(plant);
        UIMainController.Instance.NotifyActiveWindows(new UIEventsArgs { eventType = UIEventType.MagicBoxUpdated });
        MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(new RunZeroQuestsGameEvent());
    }
    
    public override string GetUIPrefabName()
    {
        return "building";
    }

    public override string GetAnalyticsName()
    {
        // An id such as rose yields the analytics name building_rose.
        return $"building_{BuildingId}";
    }

    public override SocialShareData GetSocialShareData()
    {
        return new SocialShareData(SocialShareType.PlantUnlocked, BuildingId);
    }
}
