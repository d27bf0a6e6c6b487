using Match3Engine;

namespace Core.Field.Substrates
{
    /// <summary>
    /// A rabbit hole: portals pair by opposite ids; a chip resting on the entry (positive id)
    /// leaves through its exit when the exit slot is free.
    /// </summary>
    public class Portal : Substrate
    {
        public int portald;
        public Portal Connected;

        public bool isInput => portald > 0;

        public void Initialize()
        {
            if (Connected && !isInput)
                slot.waitChip = false;
        }

        private void Update()
        {
            if (!isInput || !Connected || !slot || !SessionAssistant.Instance.CanISolveGravity())
                return;

            var chip = slot.GetChip();
            var exit = Connected.slot;
            if (!chip || chip.move || chip.LockGravity || chip.destroing || chip.transform.position != slot.transform.position)
                return;
            if (exit.GetChip() || exit.locked || exit.LockGravity || exit.waitChip || slot.GetWall(Side.Bottom))
                return;

            slot.OnChipRemoved?.Invoke();
            chip.transform.position = exit.transform.position + UnityEngine.Vector3.up * FieldAssistant.Instance.slotOffset;
            exit.SetChip(chip);
        }
    }
}
