/// <summary>
/// Met once the magic box has a plant element named BuildingId and that element is unlocked; a
/// missing element counts as unmet.
/// </summary>
public class BuildingRequirement : BaseRequirement
{
	public string BuildingId { get; private set; }

	public BuildingRequirement(string buildingId)
	{
		BuildingId = buildingId;
	}

	public override bool IsCompleted()
	{
		PlantElement plantElementByName = MonoSingleton<GameController>.Instance.MagicBox.GetPlantElementByName(BuildingId);
		if (plantElementByName == null || plantElementByName.Locked)
		{
			return false;
		}
		return true;
	}
}
