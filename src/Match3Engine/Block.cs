namespace Match3Engine
{
    /// <summary>A box over a slot or chip: matches next to it and explosions break it layer by layer.</summary>
    public class Block : Core.Ability.Ability
    {
        public void Initialize(int level)
        {
            power = level;
            OnPowerChanged(power);
        }

        public override bool OnMatchNear(int nearId)
        {
            OnInteract();
            return true;
        }

        protected override void OnPowerChanged(int toValue)
        {
            PlayAnimation("Level" + toValue);
        }
    }
}
