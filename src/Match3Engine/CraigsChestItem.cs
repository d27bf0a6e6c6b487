/*
 * Makes a collectable chip that, once collected or cleared, reports a collect to the session
 * logic, plays the crush sound and destroys itself. Clicks and swaps are forwarded to the input
 * visitor. The click and swap-booster checks return false only when a Rainbow is in the selected
 * or neighbouring slot. GetSlotForBRocket chooses where a rocket aimed at this chip lands.
 */
using Core.InputModule.GameHandlers;
using System;
using UnityEngine;

namespace Match3Engine
{
    public class CraigsChestItem : Chip, Match3Engine.ICollectableItem
    {
        public void Collect()
        {
            // Collection is refused while the chip is being destroyed, while it moves, or until it
            // sits exactly on its slot's position, so a falling chip is not collected in flight.
            if (destroing || move || parentSlot.transform.position != transform.position)
                return;
            // The flag is raised before collecting, so a second Collect call returns early.
            destroing = true;

            CollectItem();
        }

        public void CollectItem()
        {
            SessionAssistant.logic.Collect(new CollectItemData()
            {
                id = 304,
                mechSettingsName = "CraigsChestItem",
                item = transform,
                bornPos = transform.position
            });
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.CrushClipName, 0f);
            DestroyChip();
        }

        protected override void DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
        }

        protected override void DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
        }

        public override Slot GetSlotForBRocket()
        {
            // Try order: this slot if it carries a slot ability, then the slot below (or, with
            // none, the slot linked through a Portal substrate here), then both lower diagonals in
            // random order, otherwise null. CheckBottomSlot takes s by ref, so the slot returned
            // is whatever it leaves there.
            if (parentSlot.GetFirstSlotAbility(true)) return parentSlot;

            Slot s = parentSlot[Side.Bottom];
            if (!s && parentSlot.GetSubstrate<global::Core.Field.Substrates.Portal>())
                s = parentSlot.GetSubstrate<global::Core.Field.Substrates.Portal>().Connected.slot;
            if (s && CheckBottomSlot(ref s)) return s;
            // Random.Range(0, 2) yields 0 or 1: with 1, bottom-left is tried before bottom-right,
            // and with 0 the order is reversed.
            int r = UnityEngine.Random.Range(0, 2);
            s = r > 0 ? parentSlot[Side.BottomLeft] : parentSlot[Side.BottomRight];
            if (s && CheckBottomSlot(ref s)) return s;
            s = r > 0 ? parentSlot[Side.BottomRight] : parentSlot[Side.BottomLeft];
            if (s && CheckBottomSlot(ref s)) return s;
            s = null;
            return s;
        }

        protected override bool DoClear()
        {
            // Clearing calls CollectItem directly, bypassing the destroing, move and position
            // guards in Collect.
            CollectItem();
            return true;
        }

        public override bool OnDefaultClick(Slot selected)
        {
            if ((selected == null) || (selected.GetChip<Rainbow>() == null))
            {
                base.OnDefaultClick(selected);
                return true;
            }

            return false;

            
        }
        public override bool OnSwapBoosterSwap(Side swapSide)
        {
            Slot slot = parentSlot[swapSide];

            if ( ( slot == null ) || ( slot.GetChip<Rainbow>() == null ) )
            {
                return true;
            }

            return false;
        }

    }
}
