/*
 * Tutorial step that asks the player to swap one specific pair of slots. It turns off every
 * collider except the available slots and disables the HUD buttons. It then shows a popup, a mask
 * on the centre slot and extra items over the swap. An AnimationAssistant SwapChecker accepts only
 * swaps between chips held by availSlots. The pair is blocked against each other with
 * BlockNearSlots during the step and unblocked in SetSceneDefault before the base reset runs. The
 * step ends on the serialized move condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

namespace Match3Engine.FUE
{
    
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUEMatchSlotsAction : FUEBaseSlotAction
    {
        [SerializeField] protected FUEWaitUntilMoveCondition condition;
        
        public override IEnumerator PlayAction()
        {
            // InitSlots must run first, because centerSlot, nearSlot and availSlots are read by
            // every later step.
            InitSlots();

            // Order matters: all colliders are turned off first, then only the available slots are
            // turned back on.
            SetAllColliders(false);
            SetAvailColliders(true);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            float scaleRatio = data.GetScale();
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            // The fifth mask argument is twice the scale ratio, so a scale of 1.5 passes 3 and
            // 1.5.
            ShowMask(data.maskProperties, centerSlot.SlotPosition, 0, 1, 2 * scaleRatio, scaleRatio);
            ShowAdditionalItems();
            
            // Double-tap stays locked on both slots until the checker sees a swap whose chips are
            // both in availSlots.
            centerSlot.Slot.lockDoubleTap = true;
            nearSlot.Slot.lockDoubleTap = true;
            
            MonoSingleton<AnimationAssistant>.Instance.SwapChecker = (first, second) => {
                var firstUiSlot = this.availSlots.Find(x => x.Slot.GetChip() == first);
                var secondUiSlot = this.availSlots.Find(x => x.Slot.GetChip() == second);

                if (firstUiSlot != null && secondUiSlot != null)
                {
                    this.centerSlot.Slot.lockDoubleTap = false;
                    this.nearSlot.Slot.lockDoubleTap = false;
                    // Uses Unity object truthiness, so the swap is accepted only while both Slot
                    // objects still exist.
                    return firstUiSlot.Slot && secondUiSlot.Slot;
                }
                
                // A swap with any chip outside availSlots is rejected.
                return false;
            };
            
            // Called once in each direction of the pair. SetSceneDefault repeats both calls with
            // false.
            BlockNearSlots(centerSlot.Slot, nearSlot.Slot);
            BlockNearSlots(nearSlot.Slot, centerSlot.Slot);
            yield break;
        }
        
        public override IEnumerator SetSceneDefault(float delay)
        {
            BlockNearSlots(centerSlot.Slot, nearSlot.Slot, false);
            BlockNearSlots(nearSlot.Slot, centerSlot.Slot, false);
            return base.SetSceneDefault(delay);
        }

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < this.additionalItems.Count; i++)
            {
                var item = this.additionalItems[i];
                var offset = Vector2.zero;
                // Items past the end of additionalItemsOffset get no offset.
                if(i<data.additionalItemsOffset.Count){
                    offset = data.additionalItemsOffset[i];
                }
                // Each item is first moved to the centre of the swap UI, then shifted by its
                // offset in anchored space, and its scale is reset to one.
                item.transform.position = GetCenterOfSwapUI();
                item.RectTransform.anchoredPosition += offset;
                item.transform.localScale = Vector3.one;
            }
        }
    }

}
