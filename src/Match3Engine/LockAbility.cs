namespace Match3Engine
{
    /// <summary>A lock on a chip: the chip still matches but cannot be moved; each match or explosion opens one lock.</summary>
    public class LockAbility : LeveledAbility
    {
        public override void Initialize(int level)
        {
            LockMatch = false;
            base.Initialize(level);
        }
    }
}
