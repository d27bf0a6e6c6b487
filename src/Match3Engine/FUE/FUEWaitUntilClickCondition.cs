/*
 * Finish condition that ends when the current tutorial popup closes or after time seconds (20 by
 * default), whichever comes first. Elapsed time is summed from the scaled Time.deltaTime inside
 * the WaitUntil predicate, so a time scale of zero stops the timer.
 */
namespace Match3Engine.FUE {
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class FUEWaitUntilClickCondition : FUECondition {
        [SerializeField]
        protected float time = 20;
        public FUEWaitUntilClickCondition() : base() { }

        public override IEnumerator Wait() {
            float currentTime = 0f;
            isFinished = false;
            var popup = FUEController.fueInProgress.popup;
            UnityAction onClose = delegate () {
                isFinished = true;
            };

            popup.onClose += onClose;

            yield return new WaitUntil(() => { currentTime += Time.deltaTime; return currentTime >= time || isFinished; });

            isFinished = true;
        }
    }

}
