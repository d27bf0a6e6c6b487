using System;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>A birth point: whenever its slot is empty it spawns a new chip that drops in from above.</summary>
    public class SlotGenerator : MonoBehaviour
    {
        public static event Action<SlotGenerator> OnChipGenerated;

        public Slot slot;

        public void Initialize(Slot sl)
        {
            slot = sl;
        }

        private void Update()
        {
            if (!slot || slot.GetChip() || slot.locked || slot.waitChip || slot.LockGravity ||
                !SessionAssistant.Instance.CanISolveGravity())
                return;

            OnChipGenerated?.Invoke(this);
            var chip = FieldAssistant.Instance.GetNewRandomChip(slot);
            if (chip)
                chip.transform.position = slot.transform.position + Vector3.up * FieldAssistant.Instance.slotOffset;
        }
    }
}
