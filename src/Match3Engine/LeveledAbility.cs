namespace Match3Engine
{
    /// <summary>A layer of a few levels: its power is its level, and its look follows it through the "Level{n}" clips.</summary>
    public abstract class LeveledAbility : Core.Ability.Ability
    {
        public virtual void Initialize(int level)
        {
            power = level;
            OnPowerChanged(power);
        }

        protected override void OnPowerChanged(int toValue)
        {
            PlayAnimation("Level" + toValue);
        }
    }
}
