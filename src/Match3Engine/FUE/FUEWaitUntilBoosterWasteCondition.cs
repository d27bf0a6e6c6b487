/*
 * Finish condition that records the chosen booster's count when Wait starts, polls each frame
 * until the count falls below that value, and then restores the default input handler and marks
 * itself finished.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilBoosterWasteCondition : FUECondition
    {
        [SerializeField]
        protected BoosterType boosterType;

        public override IEnumerator Wait()
        {
            this.isFinished = false;
            // e.g. a count of 3 at the start finishes once the count is 2 or less; a rise in the
            // count doesn't finish it.
            int count = MonoSingleton<GameController>.Instance.GetBoosterCount(this.boosterType);
            yield return new WaitUntil(() => MonoSingleton<GameController>.Instance.GetBoosterCount(this.boosterType) < count);
            MonoSingleton<ControlAssistant>.Instance.SetVisitor(global::Core.InputModule.GameHandlers.DefaultHandlerVisitor.GetInstance());
            this.isFinished = true;
            yield break;
        }
    }
}
