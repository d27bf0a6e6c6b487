/*
 * Tutorial action that waits for the player to collect energy and then highlights the energy bar.
 * PlayAction enables all colliders and HUD buttons and waits for the OnCollectEnergy event. It
 * then disables the buttons again, masks the centre of the bar's rainbow and shows the popup. The
 * Matching(1) call here is balanced by Matching(-1) when the popup closes. The finish condition
 * waits for that close or a timeout.
 */
namespace Match3Engine.FUE {
    using Assets.Scripts.Cutscene;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    [NodeGroup("Action")]
    public class FUEEnergyBarAction : FUEShowUIAction {
        [SerializeField]
        protected FUESearchEnergyBarStepData data;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public FUEEnergyBarAction() : base() {

        }

        public override IEnumerator PlayAction()
        {
            SetAllColliders(true);

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableButtons();

            var collectedEnergy = false;
            // The handler sets a local flag so that WaitUntil can poll for the event.
            UnityAction<int> callback = (x) => {
                collectedEnergy = true;
            };
            SessionAssistant.logic.OnCollectEnergy += callback;

            yield return new WaitUntil(delegate () { return collectedEnergy; });
            // The handler is removed as soon as the wait ends, so later collections no longer
            // touch the flag.
            SessionAssistant.logic.OnCollectEnergy -= callback;

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();

            var pos = data.GetPosition();
            var scale = data.GetScale();
            this.ShowMask(data.maskProperties, pos, scalePerSecond: 0, startScale: 1, endScale: 2 * scale, radius: scale, boardingOffset: 1);
            this.ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            this.ShowAdditionalItems();
            MonoSingleton<SessionAssistant>.Instance.Matching(1);
            UnityAction onClick = null;
            onClick = () => {
                MonoSingleton<SessionAssistant>.Instance.Matching(-1);
                onClick = null;
            };
            FUEController.fueInProgress.popup.onClose = onClick;
        }

        public override FUEBaseStepData GetActionData() {
            return data;
        }

        public override FUECondition GetActionFinishCondition() {
            return condition;
        }

    }

}
