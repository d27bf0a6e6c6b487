/*
 * Completes immediately, then asks the named character's AI to run a random special action from
 * the given idle set.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class SpecialIdleAction : ScActionBase
    {
        public string idleName;
        public string characterName = "Alice";

        public override void Start()
        {
            base.Start();
            // Finish comes first, so the action does not wait for the idle to play.
            Finish();
            TryPlaySpecialIdleAction();
        }

        private void TryPlaySpecialIdleAction()
        {
            var character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);

            if (character != null && character.CharacterAI != null && !string.IsNullOrEmpty(idleName))
            {
                // The character's AI is enabled before the special action is requested.
                character.CharacterAI.Enable(true, false);
                character.CharacterAI.RunRandomSpecialAction(idleName, true);
            }
            else if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogErrorFormat("SpecialIdleAction: Character or MainCharacterAI or idleName  is null. {0}", characterName);
            }
        }
    }
}
