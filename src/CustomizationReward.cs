/// <summary>
/// Reward that marks a building's skin option as purchased and applies it to that building. When
/// the game is in match-3 mode, the visual update waits until the garden loads.
/// </summary>
public class CustomizationReward : BaseReward
{
    public CustomizationReward(string objectId, string skinId)
    {
        ObjectId = objectId;
        SkinId = skinId;
    }
    
    public string ObjectId { get; private set; }
    
    public string SkinId { get; private set; }
    

    public override bool IsReceivableFromDCh()
    {
        Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(ObjectId);
        // Missing buildings, buildings in their default state and unknown skin ids are never
        // receivable. Otherwise the reward is receivable only while the skin is not yet purchased.
        if (building == null || building.IsDefaultState())
        {
            return false;
        }

        if (!building.SkinOptions.ContainsKey(SkinId))
        {
            return false;
        }
        
        return !building.SkinOptions[SkinId].Purchased;
    }

    public override void ReceiveReward(RecieveRewardData recieveData = new RecieveRewardData())
    {
        Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(ObjectId);
        // If the building or skin is missing, the reward is dropped silently. The purchased flag
        // is set right away, before any deferred visual update.
        if (building != null && building.SkinOptions.ContainsKey(SkinId))
        {
            building.SkinOptions[SkinId].Purchased = true;
            if (MonoSingleton<GameController>.Instance.isMatch3Mode)
            {
                MonoSingleton<GameController>.Instance.AddActionOnGardenLoad( () =>
                {
                    ApplyReward(building);
                });
            }
            else
            {
                ApplyReward(building);
            }
        }
    }
    
    public override string GetUIPrefabName()
    {
        return "customization";
    }

    public override string GetAnalyticsName()
    {
        return $"customization_{ObjectId}_{SkinId}";
    }

    private void ApplyReward(Building building)
    {
        building.TryUpdateCustomization(building.SkinOptions[SkinId]);
    }
}
