/*
 * Tutorial step for using the swap booster on the field. Colliders and hints are off before it
 * plays, and then only the available slots take input. The popup and mask are centred on the
 * centre slot, and additional items are arranged around the swap UI. Neighbours of the centre and
 * near pair are blocked both ways while it runs and unblocked in SetSceneDefault. The step ends
 * when the configured booster's count drops.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEUseSwapAction : FUEBaseSlotAction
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
            // All colliders are switched off and then only the available ones back on, so input is
            // limited to this step's slots.
            this.SetAllColliders(false);
            this.SetAvailColliders(true);
            float scale = this.data.GetScale();
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            this.ShowMask(this.data.maskProperties, this.centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
            this.ShowAdditionalItems();
            // Blocking runs in both directions so that neither slot of the pair can be swapped
            // with its other neighbours.
            this.BlockNearSlots(this.centerSlot.Slot, this.nearSlot.Slot, true);
            this.BlockNearSlots(this.nearSlot.Slot, this.centerSlot.Slot, true);
            yield break;
        }

        public override IEnumerator SetSceneDefault(float delay)
        {
            // Unblocks both directions before the base reset, mirroring PlayAction.
            this.BlockNearSlots(this.centerSlot.Slot, this.nearSlot.Slot, false);
            this.BlockNearSlots(this.nearSlot.Slot, this.centerSlot.Slot, false);
            return base.SetSceneDefault(delay);
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < this.additionalItems.Count; i++)
            {
                AdditionalItem additionalItem = this.additionalItems[i];
                UnityEngine.Vector2 a = UnityEngine.Vector2.zero;
                // Offsets are matched to items by index, e.g. three items with two offsets leave
                // the third exactly at the swap UI centre.
                if (i < this.data.additionalItemsOffset.Count)
                {
                    a = this.data.additionalItemsOffset[i];
                }
                additionalItem.transform.position = this.GetCenterOfSwapUI();
                additionalItem.RectTransform.anchoredPosition += a;
                additionalItem.transform.localScale = this.data.GetScale() * UnityEngine.Vector3.one;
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
