/// <summary>
/// Requirement naming an animal by id, fixed at construction; its completion check reports false.
/// </summary>
public class AnimalRequirement : BaseRequirement
{
	public string AnimalId { get; private set; }

	public AnimalRequirement(string animalId)
	{
		AnimalId = animalId;
	}

	public override bool IsCompleted()
	{
		return false;
	}
}
