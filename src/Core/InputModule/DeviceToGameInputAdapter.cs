/*
 * Tracks one press at a time in _pressedSlot, _pressPoint and _swapped. PointerDown sets them and
 * PointerMove and PointerUp read them, so calls must come in down, move, up order, and moves or
 * ups with no slot pressed are ignored. Slot lookup and the swap threshold both use
 * FieldAssistant's slotOffset.
 */
using System;
using Core.InputModule.GameHandlers;
using Match3Engine;
using UnityEngine;

namespace Core.InputModule
{
    /// <summary>
    /// Turns world-space pointer events into game events on the slot under the pointer: down, up,
    /// a click when the pointer is released without a swap, and one swap per press once the drag
    /// passes half a slot.
    /// </summary>
    public class DeviceToGameInputAdapter
    {
        public event Action<IGameInputHandler> OnGameHandlerDown;
        public event Action<IGameInputHandler> OnGameHandlerUp;
        public event Action<IGameInputHandler> OnGameHandlerClick;
        public event Action<IGameInputHandler, Vector3, Side> OnGameHandlerMove;
        public event Action<IGameInputHandler, Side> OnGameHandlerSwap;

        private Slot _pressedSlot;
        private Vector3 _pressPoint;
        private bool _swapped;

        public void PointerDown(Vector3 position)
        {
            _pressedSlot = GetSlotAt(position);
            _pressPoint = position;
            _swapped = false;
            if (_pressedSlot)
                OnGameHandlerDown?.Invoke(_pressedSlot);
        }

        public void PointerMove(Vector3 position)
        {
            if (!_pressedSlot)
                return;

            var delta = position - _pressPoint;
            // The larger axis of the drag picks the side, and ties go horizontal; for example,
            // delta (0.3, -0.5) gives Bottom.
            var side = Mathf.Abs(delta.x) < Mathf.Abs(delta.y)
                ? (delta.y > 0 ? Side.Top : Side.Bottom)
                : (delta.x > 0 ? Side.Right : Side.Left);
            // Move fires on every move of a pressed slot, both before and after the swap.
            OnGameHandlerMove?.Invoke(_pressedSlot, position, side);

            // With slotOffset 1, the swap fires once the drag reaches 0.5 from the press point,
            // then not again before the next press.
            if (_swapped || delta.magnitude < FieldAssistant.Instance.slotOffset * 0.5f)
                return;

            _swapped = true;
            OnGameHandlerSwap?.Invoke(_pressedSlot, side);
        }

        public void PointerUp(Vector3 position)
        {
            if (!_pressedSlot)
                return;

            var slot = _pressedSlot;
            _pressedSlot = null;
            OnGameHandlerUp?.Invoke(slot);
            // A click needs a release over the same slot with no swap during the press.
            if (!_swapped && GetSlotAt(position) == slot)
                OnGameHandlerClick?.Invoke(slot);
        }

        private static Slot GetSlotAt(Vector3 position)
        {
            var fa = FieldAssistant.Instance;
            var half = fa.slotOffset * 0.5f;
            foreach (var slot in fa.allSlots)
            {
                var p = slot.transform.position;
                // Each slot owns a square of side slotOffset around its centre, edges included and
                // z ignored; on a shared edge the first slot in allSlots wins.
                if (Mathf.Abs(p.x - position.x) <= half && Mathf.Abs(p.y - position.y) <= half)
                    return slot;
            }

            return null;
        }
    }
}
