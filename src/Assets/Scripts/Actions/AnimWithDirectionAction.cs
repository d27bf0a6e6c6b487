/*
 * Quest action that turns a named character to a direction, fires a trigger animation, and then
 * polls in Update until the animator reports that animation ended. If no character has that name,
 * the step finishes inside Start without playing anything.
 */
using CharacterSystem;

using Assets.Scripts.Actions;
using Assets.Scripts.Quests;

using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class AnimWithDirectionAction : ScActionBase
    {
        public string CharacterName;
        public int DirectionToLook;
        public string Animation;
        public bool PlayInReverse;

        private BaseCharacter character;

        public override void Start()
        {
            base.Start();

            //Activate character if exists
            character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(CharacterName);

            // With no such character nothing plays and the step finishes at once.
            if (character == null)
            {
                Finish();
                return;
            }
            //Set animation
            character.MovementController.SetDirection(DirectionToLook);
            character.AnimController.PlayTriggerAnimation(Animation, false);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // Guards the case where Start found no character, so the animator is never read
            // through a null reference.
            if (character == null) return;

            if (character.AnimController.isSetAnimationEnd)
            {
                Finish();
            }
        }
    }
}
