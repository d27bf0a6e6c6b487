/*
 * Finish condition that ends when the current tutorial popup raises onComplete. Wait subscribes a
 * handler that sets isFinished, then checks that flag every frame. The popup must already exist
 * when Wait starts.
 */
namespace Match3Engine.FUE {
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    [System.Serializable]
    public class FUEWaitUntilButtonClickedCondition : FUECondition {
        public FUEWaitUntilButtonClickedCondition() : base() { }

        public override IEnumerator Wait() {
            isFinished = false;
            var popup = FUEController.fueInProgress.popup;
            popup.onComplete += delegate {
                isFinished = true;
            };
            yield return new WaitUntil(delegate () { return isFinished; });
        }
    }

}
