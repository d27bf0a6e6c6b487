/*
 * Tutorial step that teaches swapping a rainbow chip. It leaves the whole field interactive until
 * a rainbow chip exists and sits in a slot. It then builds the centre and near slots from the step
 * data, masks them, places additional items around the swap UI and shows a popup chosen by which
 * half of the field holds the centre. Only the swap between those two slots is accepted.
 * SetSceneDefault clears the neighbour blocking before the base reset.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEUseEnergyAction : FUEPowerupAction
    {
        [SerializeField]
        protected FUESlotStepData data;

        [SerializeField]
        protected FUEWaitUntilMoveCondition condition;

        public override IEnumerator PlayAction()
        {
            this.SetAllColliders(true);
            // WaitUntil polls each frame, and the returned Rainbow converts to bool through
            // Unity's object test, so this waits until GetRainbowPowerup yields a live chip.
            yield return new WaitUntil(() => this.GetRainbowPowerup());
            // Colliders go off as soon as the rainbow appears, so nothing can be touched while the
            // step is set up.
            this.SetAllColliders(false);
            Rainbow powerup = this.GetRainbowPowerup();
            // parentSlot is tested the same way, so this waits until the rainbow has been placed
            // in a slot.
            yield return new WaitUntil(() => powerup.parentSlot);
            // Step data holds coordinates as floats, which are truncated for GetSlot, e.g. (3.7,
            // 2) selects slot (3, 2).
            this.centerSlot = new SceneSlot(MonoSingleton<FieldAssistant>.Instance.GetSlot((int)this.data.centerSlot.x, (int)this.data.centerSlot.y));
            this.nearSlot = new SceneSlot(MonoSingleton<FieldAssistant>.Instance.GetSlot((int)this.data.nearSlot.x, (int)this.data.nearSlot.y));
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            // Both colliders stay off while the mask and popup are set up and are turned back on
            // below.
            this.centerSlot.Collider.enabled = false;
            this.nearSlot.Collider.enabled = false;
            Vector3 position = this.centerSlot.SlotPosition;
            float scale = this.data.GetScale();
            FUEMaskProperties maskProperties = new FUEMaskProperties(this.data.maskProperties);
            // The mask is mirrored when the centre slot's y is greater than the near slot's, e.g.
            // centre y 5 with near y 4.
            maskProperties.mirrorY = (this.centerSlot.Slot.y > this.nearSlot.Slot.y);
            this.ShowMask(maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            this.ShowAdditionalItems();
            // A centre in the lower half uses shown position 0 and any other uses position 1, e.g.
            // with FieldHeight 9 the threshold is 4.5, so y 4 picks 0 and y 5 picks 1; both
            // entries must exist.
            if ((float)this.centerSlot.Slot.y < MonoSingleton<FieldAssistant>.Instance.FieldHeight * 0.5f)
            {
                this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            }
            else
            {
                this.ShowPopup(this.data.popupShownPositions[1], this.data.popupHidePositions, this.data.popupTextKey);
            }
            this.centerSlot.Collider.enabled = true;
            this.nearSlot.Collider.enabled = true;
            // Only a swap between exactly these two slots' chips is accepted, in either order.
            MonoSingleton<AnimationAssistant>.Instance.SwapChecker = ((Chip a, Chip b) => a == this.centerSlot.Slot.GetChip() && b == this.nearSlot.Slot.GetChip() || (b == this.centerSlot.Slot.GetChip() && a == this.nearSlot.Slot.GetChip()));
            this.BlockNearSlots(this.centerSlot.Slot, this.nearSlot.Slot, true);
            this.BlockNearSlots(this.nearSlot.Slot, this.centerSlot.Slot, true);
            yield break;
        }

        public override IEnumerator SetSceneDefault(float delay)
        {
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
                // Items with no matching entry in additionalItemsOffset get no offset.
                Vector2 a = Vector2.zero;
                if (i < this.data.additionalItemsOffset.Count)
                {
                    a = this.data.additionalItemsOffset[i];
                }
                // Each item is placed at the swap UI centre first, then shifted in anchored UI
                // space by its offset, then scaled by the step scale.
                additionalItem.transform.position = this.GetCenterOfSwapUI();
                additionalItem.RectTransform.anchoredPosition += a;
                additionalItem.transform.localScale = this.data.GetScale() * Vector3.one;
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

        /// <summary>
        /// Returns the first rainbow chip FieldAssistant reports, or null when the list is null or
        /// empty.
        /// </summary>
        protected virtual Rainbow GetRainbowPowerup()
        {
            var rainbows = MonoSingleton<FieldAssistant>.Instance.GetChips<Rainbow>();
            if (rainbows != null && rainbows.Count > 0)
            {
                return rainbows[0];
            }
            return null;
        }
    }
}
