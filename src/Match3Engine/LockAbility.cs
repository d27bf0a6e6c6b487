namespace Match3Engine
{
    /// <summary>A lock on a chip: the chip still matches but cannot be moved; each match or explosion opens one lock.</summary>
    public class LockAbility : Core.Ability.Ability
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
