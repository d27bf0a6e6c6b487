/*
 * Quest action that plays a trigger animation after turning the target to a direction. The target
 * is a named character or, when no character has that name, every registered AnimationObject
 * sharing the name. Update finishes the step when the character's animation ends, or when every
 * animation object has ended or been destroyed. With DoNotWaitForFinish set, the step finishes
 * right after starting.
 */
using System.Collections.Generic;
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Actions
{
	public class AnimationAction : ScActionBase
	{
		public string CharacterName;
		public string Animation;
		public int DirectionToLook;
		public bool PlayInReverse;

		private BaseCharacter character;
		private List<AnimationObject> animationObjects;

		public override void Start()
		{
			base.Start();

			//Activate character if exists
			character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(CharacterName);

			//Set animation
			if (character != null)
			{
				character.MovementController.SetDirection(DirectionToLook);
				character.AnimController.PlayTriggerAnimation(Animation, PlayInReverse);
			}
			else
			{
				animationObjects = new List<AnimationObject>();
				animationObjects = MonoSingleton<GameController>.Instance.GetAnimationObjectByName(CharacterName);

				if (animationObjects != null && animationObjects.Count > 0)
				{
					foreach (AnimationObject animationObject in animationObjects)
					{
						animationObject.MovementController.SetDirection(DirectionToLook);
						animationObject.AnimController.PlayTriggerAnimation(Animation, PlayInReverse);
					}
				}
				else
					Finish();
			}

			if (DoNotWaitForFinish)
			{
				Finish();
			}
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// While a found character is still animating, this falls through to the object branch.
			// There animationObjects was never assigned and is null, so nothing happens that
			// frame.
			if (character != null && character.AnimController.isSetAnimationEnd)
			{
				Finish();
			}
			else if (animationObjects != null && animationObjects.Count > 0)
			{
				foreach (AnimationObject animationObject in animationObjects)
				{
					// Destroyed objects (Unity compares them equal to null) and objects without an
					// animator count as done. A single object still playing keeps the step waiting
					// another frame.
					if (animationObject != null && animationObject.AnimController != null &&
					    !animationObject.AnimController.isSetAnimationEnd)
						return;
				}

				Finish();
			}
		}
	}
}
