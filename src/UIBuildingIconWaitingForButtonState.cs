/// <summary>
/// The icon of a built building waiting to be tapped: a tap completes its quest.
/// </summary>
public class UIBuildingIconWaitingForButtonState : UIBuildingIconBase
{
    public override BuildingIconType GetIconType()
    {
        return BuildingIconType.WaitingForButton;
    }

    public void OnIconClick()
    {
        _building.OnBuildingClick();
    }
}
