/*
 * Energy-bar tutorial variant that does not wait for energy to be collected. PlayAction disables
 * the HUD buttons, waits one second, then waits until CanISolveGravity turns false. It then calls
 * Matching(1) and shows the mask, popup and extra items. The increment is paired with Matching(-1)
 * when the popup closes. Data and finish condition are inherited from FUEEnergyBarAction.
 */
namespace Match3Engine.FUE {
    using Assets.Scripts.Cutscene;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;

    [NodeGroup("Action")]
    public class FUEChargeEnergyAction : FUEEnergyBarAction {
        [SerializeField]
        public Vector2 centerSlot;

        public FUEChargeEnergyAction() : base() { }

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();

            yield return new WaitForSeconds(1);
            while(MonoSingleton<SessionAssistant>.Instance.CanISolveGravity()) {
                yield return null;
            }

            MonoSingleton<SessionAssistant>.Instance.Matching(1);

            var pos = data.GetPosition();
            var scale = data.GetScale();
            this.ShowMask(data.maskProperties, pos, scalePerSecond: 0, startScale: 1, endScale: 2 * scale, radius: scale, boardingOffset: 1);
            this.ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            this.ShowAdditionalItems();
            UnityAction onClick = null;
            onClick = () => {
                MonoSingleton<SessionAssistant>.Instance.Matching(-1);
                onClick = null;
            };
            // Plain assignment replaces any handler onClose held before.
            FUEController.fueInProgress.popup.onClose = onClick;
        }
    }

}
