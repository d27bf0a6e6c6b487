/*
 * Quest action that sets a bool animator parameter on a named character or, failing that, on every
 * AnimationObject of that name, then finishes immediately without waiting. A forced finish applies
 * the parameter again only when it is being switched off.
 */
using System.Collections.Generic;
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Actions
{
	public class BoolAnimationAction : ScActionBase
	{
		public string CharacterName;
		public string Animation;
		public int DirectionToLook;
		public bool IsPlayAnimation;

		private BaseCharacter character;
		private List<AnimationObject> animationObjects;

		public override void Start()
		{
			base.Start();
	        PlayBoolAnimation();
	        Finish();
	    }

		/// <summary>
		/// Reapplies only the off case. Start may already have set the value, and reapplying
		/// guarantees the animation ends up stopped after a skip.
		/// </summary>
		public override void ForceFinish()
		{
			base.ForceFinish();
			if (!IsPlayAnimation)
			{
				PlayBoolAnimation();
			}
		}

		private void PlayBoolAnimation()
		{
			//Activate character if exists
			character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(CharacterName);

			//Set animation
			if (character != null)
			{
				character.MovementController.SetDirection(DirectionToLook);
				character.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
			}
			else
			{
				animationObjects = new List<AnimationObject>();
				animationObjects = MonoSingleton<GameController>.Instance.GetAnimationObjectByName(CharacterName);

				if (animationObjects != null && animationObjects.Count > 0)
				{
					foreach (AnimationObject animationObject in animationObjects)
					{
						// AnimationObject requires only an animator controller, so objects without
						// a movement controller just skip the turn.
						if (animationObject.MovementController != null)
						{
							animationObject.MovementController.SetDirection(DirectionToLook);
						}

						animationObject.AnimController.PlayBoolAnimation(Animation, IsPlayAnimation);
					}
				}
			}
		}
	}
}
