/*
 * Removes the character named by characterName from the scene through the game controller, both
 * when the action runs normally and when it is force-finished; Start finishes right after the
 * removal.
 */
using UnityEngine;
using CharacterSystem;

namespace Assets.Scripts.Actions
{
	public class RemoveCharacterAction : ScActionBase
	{
		public string characterName;

		public RemoveCharacterAction(){}

		public override void Start()
		{
			base.Start ();

			RemoveCharacter ();
			Finish ();
		}

		public override void ForceFinish()
		{
			base.ForceFinish ();

			RemoveCharacter ();
		}

		void RemoveCharacter()
		{
			if(ResourceManager.GetGeneralSettings().DebugMode)
				Debug.Log ("RemoveCharacterFromScene From RemoveCharacter " + Time.time + " " + this.characterName);

			MonoSingleton<GameController>.Instance.Characters.RemoveCharacterFromScene(characterName);
		}
	}
}
