namespace Match3Engine
{
    /// <summary>Ice over a chip: the chip still matches, and each match or explosion melts one layer.</summary>
    public class Ice : Core.Ability.Ability
    {
        public void Initialize(int level)
        {
            power = level;
            LockMatch = false;
            OnPowerChanged(power);
        }

        protected override void OnPowerChanged(int toValue)
        {
            PlayAnimation("Level" + toValue);
        }
    }
}
