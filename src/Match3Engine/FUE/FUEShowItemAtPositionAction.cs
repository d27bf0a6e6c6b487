/*
 * Tutorial step that highlights one board slot, chosen by grid coordinates in
 * FUESearchSlotItemStepData. It finds the slot in FieldAssistant.allSlots, wraps it as centerSlot,
 * and shows a mask and popup on it. It then ends on the click condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemAtPositionAction : FUEPowerupAction
    {
        [SerializeField] protected FUESearchSlotItemStepData data;
        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            float scaleRatio = data.GetScale();
            var slotPosition = data.GetPosition();
            // Compares the slot's x and y with the stored Vector2, so the serialized value holds
            // grid coordinates such as (3, 5).
            Slot slot = MonoSingleton<FieldAssistant>.Instance.allSlots.Find(x => x.x==slotPosition.x && x.y==slotPosition.y);
            // If no slot matches, no mask or popup is shown, but the step still waits for its
            // click condition.
            if (slot)
            {
                this.centerSlot = new SceneSlot(slot);
                ShowMask(data.maskProperties, this.centerSlot.SlotPosition, 0, 1, 2 * scaleRatio, scaleRatio);
                ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            }
            yield break;
        }

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }
    }
    
    [Serializable]
    public class FUESearchSlotItemStepData : FUESearchItemStepData
    {
        [SerializeField]
        protected Vector2 slotPosition;
        public override Vector2 GetPosition()
        {
            return slotPosition;
        }
    }
}
