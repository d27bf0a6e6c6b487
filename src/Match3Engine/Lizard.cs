namespace Match3Engine
{
    /// <summary>A lizard chip: it climbs up the board each turn, changing place with the chip above it.</summary>
    public class Lizard : Chip
    {
        private const float MoveTime = 0.3f;
        private const int GoalId = 15;

        /// <summary>A lizard does not fall: it moves only by climbing (LizardMiniLogic) or when pushed down.</summary>
        protected override void Awake()
        {
            base.Awake();
            LockGravity = true;
        }

        /// <summary>A matched or blown lizard counts for the lizard goal rather than its colour.</summary>
        protected override bool DoMatch()
        {
            id = GoalId;
            return base.DoMatch();
        }

        protected override bool DoExplode()
        {
            id = GoalId;
            return base.DoExplode();
        }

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
