namespace Match3Engine
{
    /// <summary>Ice over a chip: the chip still matches, and each match or explosion melts one layer.</summary>
    public class Ice : LeveledAbility
    {
        public override void Initialize(int level)
        {
            LockMatch = false;
            base.Initialize(level);
        }
    }
}
