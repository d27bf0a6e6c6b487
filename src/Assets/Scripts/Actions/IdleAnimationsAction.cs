/*
 * Changes a named character's idle behaviour. Start adds each stage id in ToAdd to the character's
 * AI at default priority, then removes each id in ToRemove, and finishes at once.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Actions
{
    public class IdleAnimationsAction : ScActionBase
    {
        public string Character;
        public List<string> ToAdd = new List<string>();
        public List<string> ToRemove = new List<string>();
        
        #region implemented abstract members of ScActionBase

        public override void Start()
        {
            base.Start();
            DoNotWaitForFinish = true;
 
            MainCharacterAI ai = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(Character).CharacterAI;
 
            foreach (string aId in ToAdd)
            {
                ai.AddActionStage(aId, false, false, ActionPriorityWeight.Default);
            }

            // Removals run after additions, so an id listed in both lists is added and then
            // removed in the same call.
            foreach (string aId in ToRemove)
            {
                ai.RemoveActionsStage(aId);
            }

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Force-finishing reruns Start, so the stage changes are still applied and Finish is
            // called again.
            Start();
        }

        #endregion
    }
}
