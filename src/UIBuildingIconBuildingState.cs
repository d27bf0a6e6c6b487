/// <summary>
/// The icon of a building whose timer runs.
/// </summary>
public class UIBuildingIconBuildingState : UIBuildingIconBase
{
    public override BuildingIconType GetIconType()
    {
        return BuildingIconType.Building;
    }
}
