/*
 * Scripted action that plays a named sound through the PlaySoundFromQuestNode component on a
 * character, then ends at once. A forced finish still plays the sound.
 */
namespace Assets.Scripts.Actions
{
	public class PlaySoundAction : ScActionBase
	{
		public string soundName;

		public string characterName = "Alice";

		public override void Start()
		{
			base.Start();
			PlaySound();
			Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			PlaySound();
		}

		/// <summary>
		/// Does nothing if the character or its component is missing. The bool casts use Unity's
		/// object test, so destroyed objects count as missing too.
		/// </summary>
		public void PlaySound()
		{
			CharacterSystem.BaseCharacter characterByName = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);
			if ((bool)characterByName)
			{
				PlaySoundFromQuestNode playSoundFromQuestNode = characterByName.GetComponent<PlaySoundFromQuestNode>();
				if ((bool)playSoundFromQuestNode)
				{
					playSoundFromQuestNode.PlaySound(soundName);
				}
			}
		}
	}
}
