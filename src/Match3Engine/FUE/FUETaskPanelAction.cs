/*
 * Tutorial step that points at one collect-panel slot on the HUD. It disables the HUD buttons,
 * centres the mask on the slot position chosen by the step's id, shows the popup at its first
 * position along with any additional items, and ends through the click condition.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUETaskPanelAction : FUEShowUIAction
    {
        [SerializeField]
        protected FUESearchTaskPanelStepData data;

        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            // The position is read from the HUD each time the action plays.
            Vector2 position = this.data.GetPosition();
            float scale = this.data.GetScale();
            this.ShowMask(this.data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            // Uses popupShownPositions[0], so that list must not be empty.
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            this.ShowAdditionalItems();
            yield break;
        }

        public override FUEBaseStepData GetActionData()
        {
            return this.data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return this.condition;
        }
    }
}
