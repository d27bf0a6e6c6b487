namespace Match3Engine
{
    /// <summary>A lizard chip: it climbs up the board each turn, changing place with the chip above it.</summary>
    public class Lizard : Chip
    {
        private const float MoveTime = 0.3f;

        /// <summary>Moves to the slot; the chip there takes the lizard's old slot. Returns the move time.</summary>
        public float MoveToSlot(Slot slot)
        {
            var from = parentSlot;
            var other = slot.GetChip();
            slot.SetChip(this);
            if (other && from)
                from.SetChip(other);
            return MoveTime;
        }
    }
}
