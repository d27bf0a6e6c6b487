/*
 * Main-character behaviour whose Awake takes the MainCharacterAI on the same object and gives it
 * this character's name; it ignores building clicks.
 */
using Assets.Scripts.Core.Types;
using CharacterSystem;
using UnityEngine;

namespace CharacterSystem
{
	public class AlicePerson : BaseCharacter
	{
		protected override void Awake()
		{
			base.Awake();
			CharacterAI = GetComponent<MainCharacterAI>();
			CharacterAI.characterName = characterName;
		}

		public override void OnBuildingClick(EatState state)
		{
		}

		private void Start()
		{
		}
	}
}
