/// <summary>
/// Met once the magic box finds a character skin with DressId and that skin is unlocked; an unknown
/// id counts as unmet.
/// </summary>
public class DressRequirement : BaseRequirement
{
	public string DressId { get; private set; }

	public DressRequirement(string dressId)
	{
		DressId = dressId;
	}

	public override bool IsCompleted()
	{
		AnimalSkinCollectionElement characterSkinById = MonoSingleton<GameController>.Instance.MagicBox.GetCharacterSkinById(DressId);
		if (characterSkinById == null || characterSkinById.Locked)
		{
			return false;
		}
		return true;
	}
}
