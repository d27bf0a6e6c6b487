/*
 * A scripted action that, on start, looks up a pet by unlockObjName, unlocks it and creates its
 * character, then finishes at once; unknown names are ignored.
 */
namespace Assets.Scripts.Actions
{
	public class UnlockCharacterAction : ScActionBase
	{
		public string unlockObjName;

		public override void Start()
		{
			base.Start();
			UnlockCharacter();
			Finish();
		}

		private void UnlockCharacter()
		{
			AnimalCollectionElement petAnimalByName = MonoSingleton<GameController>.Instance.MagicBox.GetPetAnimalByName(unlockObjName);
			if (petAnimalByName != null)
			{
				MonoSingleton<GameController>.Instance.MyPets.UnlockPetAndCreateCharacter(petAnimalByName);
			}
		}
	}
}
