/*
 * Tutorial step built around a bomb in the centre slot. It limits input to the step's available
 * slots and keeps the bomb slot locked until the session reports it can finish. It then shows the
 * popup, mask and additional items and allows swaps only between chips in available slots.
 * Neighbours of the centre and near pair are blocked both ways during the step, and
 * SetSceneDefault unblocks them before the base reset.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUETapBombAction : FUEMatchSlotsAction
    {
        public override IEnumerator PlayAction()
        {
            this.InitSlots();
            this.SetAllColliders(false);
            this.SetAvailColliders(true);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            float scale = this.data.GetScale();
            // The lock calls are guarded because the centre SceneSlot may have no slot.
            Slot bombSlot = this.centerSlot.Slot;
            if (bombSlot != null)
            {
                bombSlot.lockDoubleTap = true;
                bombSlot.locked = true;
            }
            // The bomb stays locked against taps and double taps until SessionAssistant.CanIFinish
            // returns true, and only then are the popup and mask shown.
            yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish());
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            this.ShowMask(this.data.maskProperties, this.centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
            this.ShowAdditionalItems();
            if (bombSlot != null)
            {
                bombSlot.lockDoubleTap = false;
                bombSlot.locked = false;
            }
            // A swap is accepted only when both chips sit in available slots that still hold a
            // live Slot; a chip outside them makes Find return null and rejects the swap.
            MonoSingleton<AnimationAssistant>.Instance.SwapChecker = delegate(Chip a, Chip b)
            {
                SceneSlot sceneSlot = this.availSlots.Find((SceneSlot x) => x.Slot.GetChip() == a);
                SceneSlot sceneSlot2 = this.availSlots.Find((SceneSlot x) => x.Slot.GetChip() == b);
                return sceneSlot != null && sceneSlot2 != null && sceneSlot.Slot && sceneSlot2.Slot;
            };
            // Blocking is applied centre-to-near and near-to-centre, and SetSceneDefault undoes
            // both calls with false.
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

        /// <summary>
        /// Without override this hides the base ShowAdditionalItems rather than replacing it, and
        /// PlayAction reaches this version because it calls through this class.
        /// </summary>
        protected void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < this.additionalItems.Count; i++)
            {
                AdditionalItem additionalItem = this.additionalItems[i];
                // Items are placed on the centre slot with unit scale and no rotation, unlike the
                // other actions, which apply the step scale.
                additionalItem.transform.position = this.centerSlot.SlotPosition;
                additionalItem.transform.localScale = Vector3.one;
                additionalItem.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}
