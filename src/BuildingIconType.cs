/// <summary>
/// Icon kinds for a building: the building, or waiting for a button.
/// </summary>
public enum BuildingIconType
{
    Building,
    WaitingForButton
}
