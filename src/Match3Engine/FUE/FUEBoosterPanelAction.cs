/*
 * Tutorial action that points at the HUD booster panel. PlayAction enables the panel and draws a
 * mask around the panel's centre, sized from the board scale. It then shows the popup at its first
 * configured position and places the extra items. The step ends when the popup reports completion.
 */
namespace Match3Engine.FUE {
    using Assets.Scripts.Cutscene;
    using System.Collections;
    using UnityEngine;

    [NodeGroup("Action")]
    public class FUEBoosterPanelAction : FUEShowUIAction {
        [SerializeField]
        protected FUESearchBoosterPanelStepData data;
        [SerializeField]
        protected FUEWaitUntilButtonClickedCondition condition;

        public FUEBoosterPanelAction() : base() { }

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableBoosterPanel();

            var scale = data.GetScale();

            var pos = data.GetPosition();
            this.ShowMask(data.maskProperties, pos, scalePerSecond: 0, startScale: 1, endScale: 2 * scale, radius: scale, boardingOffset: 1);

            // popupShownPositions must hold at least one entry.
            this.ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            this.ShowAdditionalItems();
            yield break;
        }

        public override FUEBaseStepData GetActionData() {
            return data;
        }

        public override FUECondition GetActionFinishCondition() {
            return condition;
        }
    }
}
