/// <summary>
/// An icon kept over a building's icon attach point.
/// </summary>
public abstract class UIBuildingIconBase : UIMapAttachedElement
{
    protected Building _building;

    public abstract BuildingIconType GetIconType();

    public virtual void AttachToBuilding(Building building)
    {
        _building = building;
        SetTarget(building.Object.iconAttachPoint);
    }
}
