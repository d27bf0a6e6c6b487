/*
 * Base for tutorial actions built around a central slot, its neighbour and a set of allowed slots.
 * InitSlots reads their coordinates from FUESlotStepData, resolves them against the field's slot
 * list and wraps them as SceneSlot objects. The collider, swap-centre and arrow helpers read those
 * wrappers, so InitSlots must run first.
 */
namespace Match3Engine.FUE {
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class FUEBaseSlotAction : FUEAction {
        [SerializeField]
        protected FUESlotStepData data;

        protected SceneSlot centerSlot;
        protected SceneSlot nearSlot;
        protected List<SceneSlot> availSlots;

        protected FUEBaseSlotAction() { }

        /// <summary>
        /// The float coordinates are compared exactly with the slot's x and y, so they must hold
        /// whole numbers. If nothing matches, the result is null.
        /// </summary>
        protected virtual Slot FindSlot(Vector2 position) {
            return MonoSingleton<FieldAssistant>.Instance.allSlots.Find(slot => slot.x == position.x && slot.y == position.y);
        }

        protected virtual void InitSlots() {
            var center = FindSlot(data.centerSlot);
            var near = FindSlot(data.nearSlot);

            this.centerSlot = new SceneSlot(center);
            this.nearSlot = new SceneSlot(near);

            this.availSlots = new List<SceneSlot>();

            // An allowed coordinate that matches no slot is left out of the list. The centre and
            // near slots, by contrast, are wrapped even when not found.
            for (var i = 0; i < data.availSlots.Count; i++) {
                var slot = this.FindSlot(data.availSlots[i]);
                if (slot) {
                    var sceneSlot = new SceneSlot(slot);
                    this.availSlots.Add(sceneSlot);
                }
            }
        }

        protected virtual void SetAvailColliders(bool state) {
            for (var i = 0; i < availSlots.Count; i++) {
                availSlots[i].Collider.enabled = state;
            }
        }

        protected virtual Vector3 GetCenterOfSwap() => (centerSlot.SlotWorldPosition + nearSlot.SlotWorldPosition) * 0.5f;

        protected virtual Vector3 GetCenterOfSwapUI() => (centerSlot.SlotPosition + nearSlot.SlotPosition) * 0.5f;

        /// <summary>
        /// A pair in different rows, or a pair with a missing slot, gets a 90-degree z rotation. A
        /// pair in the same row gets none.
        /// </summary>
        protected virtual Vector3 GetArrowRotation() {
            if (!centerSlot.Slot || !nearSlot.Slot) {
                return new Vector3(0, 0, 90);
            }

            if (centerSlot.Slot.y != nearSlot.Slot.y) {
                return new Vector3(0, 0, 90);
            }

            return new Vector3(0, 0, 0);
        }
    }

    [System.Serializable]
    public class FUESlotStepData : FUEWithAdditionalItemsStepData {
        public Vector2 centerSlot;
        public Vector2 nearSlot;
        public List<Vector2> availSlots;
        public FUESlotStepData() { }
    }

}
