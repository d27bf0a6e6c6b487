/*
 * Applies the skin named characterSkin to the character found by characterName, doing nothing if
 * no such character exists; this runs on both Start and ForceFinish.
 */
using CharacterSystem;

namespace Assets.Scripts.Actions
{
	public class SetCharacterSkin : ScActionBase
	{
		public string characterName;
		public string characterSkin;

		public override void Start()
		{
			base.Start();

			SetSkin();
			Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();

			SetSkin();
		}

		void SetSkin()
		{
			BaseCharacter chr = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);

			if(chr != null)
				chr.SetCharacterSkin (characterSkin);
		}
	}
}
