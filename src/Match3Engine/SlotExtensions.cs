namespace Match3Engine
{
    /// <summary>Slot queries the engine's files call on Slot.</summary>
    public static class SlotExtensions
    {
        /// <summary>The slot takes part in matches: it is not locked and no layer on it blocks matching.</summary>
        public static bool MatchUnlocked(this Slot slot)
        {
            return !slot.locked && !slot.LockMatch;
        }

        /// <summary>Matches the slot's chip; check makes the neighbours feel it, increment false forces it in the same frame.</summary>
        public static void ProcessMatch(this Slot slot, bool check, bool increment)
        {
            slot.ProcessMatch(near: check, ignoreFrame: !increment);
        }
    }
}
