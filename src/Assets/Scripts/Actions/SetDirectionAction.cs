/*
 * Sets the facing direction of the named character's movement controller to the integer direction,
 * then finishes immediately in Start; ForceFinish applies it too, and a missing character is
 * skipped.
 */
using CharacterSystem;

namespace Assets.Scripts.Actions
{
	public class SetDirectionAction : ScActionBase
	{
		public string characterName;
		public int direction;

		public override void Start()
		{
			base.Start();

			this.RotateCharacter();
			this.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();

			this.RotateCharacter();
		}

		private void RotateCharacter()
		{
			BaseCharacter character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(this.characterName);

			if (character != null)
				character.MovementController.SetDirection(this.direction);
		}
	}
}
