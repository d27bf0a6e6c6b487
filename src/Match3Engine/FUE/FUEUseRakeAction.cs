/*
 * Tutorial step in which a booster is used on a target slot. Before it plays, field colliders and
 * hints are switched off. PlayAction then enables only the available slots, shows the popup, mask
 * and items on the centre slot, and switches input to the hammer handler. It ends when the
 * configured booster's count drops, and the condition then restores the default handler.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEUseRakeAction : FUEBaseSlotAction
    {
        [SerializeField]
        protected FUEWaitUntilBoosterWasteCondition condition;

        public override void SetSceneBeforAction()
        {
            this.SetAllColliders(false);
            MonoSingleton<SessionAssistant>.Instance.showHint = false;
        }

        public override IEnumerator PlayAction()
        {
            this.InitSlots();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            // All colliders go off and then only the available ones come back, leaving input
            // limited to this step's slots.
            this.SetAllColliders(false);
            this.SetAvailColliders(true);
            float scale = this.data.GetScale();
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            this.ShowMask(this.data.maskProperties, this.centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
            this.ShowAdditionalItems();
            // From here on, taps on the enabled slots go through the hammer handler visitor until
            // FUEWaitUntilBoosterWasteCondition switches back to the default one.
            MonoSingleton<ControlAssistant>.Instance.SetVisitor(global::Core.InputModule.GameHandlers.HammerHandlerVisitor.GetInstance());
            yield break;
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < this.additionalItems.Count; i++)
            {
                AdditionalItem additionalItem = this.additionalItems[i];
                // Uses the slot's UI-space position with the step scale, so items line up with the
                // mask on the centre slot.
                additionalItem.transform.position = this.centerSlot.SlotPositionUI;
                additionalItem.transform.localScale = this.data.GetScale() * UnityEngine.Vector3.one;
                additionalItem.transform.localEulerAngles = UnityEngine.Vector3.zero;
            }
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
