/*
 * Turns a character's idle AI on or off by passing enable and enableInSave straight to the AI's
 * Enable call.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class IdleEnableAction : ScActionBase
    {
        public string Character = "Alice";
        public bool enable;
        public bool enableInSave;
        
        public override void Start()
        {
            base.Start();
            EnableIdle();
        }

        private void EnableIdle()
        {
            CharacterSystem.BaseCharacter beh = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(Character);
            // A missing character or AI does not block the sequence: it is only logged in debug
            // mode, and the action still finishes.
            if (beh != null && beh.CharacterAI != null)
            {
                beh.CharacterAI.Enable(enable, enableInSave);
                Finish();
            }
            else
            {
                if (ResourceManager.GetGeneralSettings().DebugMode)
                    Debug.LogErrorFormat("ActionIdleEnable: character or MainCharacterAI script is null. {0}", Character);
            }
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // ForceFinish applies the same toggle, so skipping the step still leaves the AI in the
            // requested state.
            EnableIdle();
        }
    }
}
