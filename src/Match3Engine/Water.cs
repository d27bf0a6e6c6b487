/*
 * A water ability on a slot that draws joined borders with neighbouring water and, when marked
 * whole, lets chips drop through its slot. DetectBorders must be called explicitly; unlike the
 * other tiles, it has no per-frame check. TrySkipChip moves a chip from the slot above straight to
 * the slot below. The ability ignores every match, explosion and input event, either returning
 * false or doing nothing.
 */
using Match3Engine.Core.Ability;
using System.Collections.Generic;
using UnityEngine;
using Core.InputModule.GameHandlers;

namespace Match3Engine {
    public class Water : Match3Engine.Core.Ability.Ability {
        public bool whole;
        public Slot slot;
        private BorderedTile _tile;
        private void Awake() {
            MonoSingleton<FieldAssistant>.Instance.CacheItem(this);
            _tile = GetComponent<BorderedTile>();
        }
        private void OnDestroy() {
            if(MonoSingleton<FieldAssistant>.HasInstance) {
                MonoSingleton<FieldAssistant>.Instance.RemoveCachedItem(this);
            }
        }
        public void Initialize(bool whole) {
            this.whole = whole;
        }
        public void DetectBorders() {
            Slot parentSlot = GetSlot();
            if(!parentSlot) {
                return;
            }
            foreach(KeyValuePair<int, int[]> kvp in Utils.DirMap) {
                int[] delta = kvp.Value;
                Slot newSlot = MonoSingleton<FieldAssistant>.Instance.GetSlot(parentSlot.x + delta[0], parentSlot.y + delta[1]);
                // A side gets a border when there is no neighbour slot or when that slot carries
                // no Water ability.
                _tile.Env[kvp.Key] = newSlot == null || !(bool)newSlot.GetAbility<Water>();
            }
            _tile.UpdateState(false);
        }
        public void TrySkipChip() {
            // Only whole water passes chips through; otherwise the call does nothing.
            if(whole) {
                Slot topSlot = slot[Side.Top];
                Slot botSlot = slot[Side.Bottom];
                if(topSlot && botSlot) {
                    Chip topChip = topSlot.GetChip();
                    Chip botChip = botSlot.GetChip();
                    // The move happens only when the top chip is at rest and not gravity-locked,
                    // and the bottom slot is empty, not gravity-locked and not a spawn point.
                    // Chips thus skip the water slot itself.
                    if(topChip && !botChip && !topChip.move && !topChip.LockGravity && !botSlot.LockGravity && !botSlot.hasBirthPoint) {
                        botSlot.SetChip(topChip);
                    }
                }
            }
        }
        public override void OnFocused() {
        }
        public override void OnUnfocused() {
        }
        public override bool OnMatch() {
            return false;
        }
        public override bool OnExplode() {
            return false;
        }
        public override bool OnMatchNear(int nearId) {
            return false;
        }
        public override void OnPressDown(IHandlerVisitor visitor) {
        }
        public override void OnPressUp(IHandlerVisitor visitor) {
        }
        public override void OnClick(IHandlerVisitor visitor) {
        }
        public override void OnSwap(IHandlerVisitor visitor, Side swapSide) {
        }
        public override void OnMove(IHandlerVisitor visitor, Vector3 position, Side side) {
        }
        public override void OnHighlight(bool status) {
        }
        protected override void OnPowerChanged(int toValue) {
        }
    }
}
