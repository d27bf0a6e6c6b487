/// <summary>
/// UI event arguments that also carry the plant element involved.
/// </summary>
public class UIEventsPlantArgs : UIEventsArgs
{
    public PlantElement plantElement;
}
