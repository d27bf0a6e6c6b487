/// <summary>
/// Requirement pairing an object id with a skin id, both fixed at construction; its completion
/// check reports false.
/// </summary>
public class CustomizationRequirement : BaseRequirement
{
	public string ObjectId { get; private set; }

	public string SkinId { get; private set; }

	public CustomizationRequirement(string objectId, string skinId)
	{
		ObjectId = objectId;
		SkinId = skinId;
	}

	public override bool IsCompleted()
	{
		return false;
	}
}
