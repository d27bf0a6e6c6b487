/// <summary>
/// The arrow shown over a pressed building piece.
/// </summary>
public class UIBuildingArrowIcon : UIMapAttachedElement
{
    public void AttachToBuildingInteract(BuildingInteract buildingInteract)
    {
        SetTarget(buildingInteract.arrowIconAttachPoint);
        gameObject.SetActive(true);
    }

    public void DetachIcon()
    {
        gameObject.SetActive(false);
    }
}
