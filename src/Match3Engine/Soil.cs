namespace Match3Engine
{
    /// <summary>Soil over a chip: matches next to it and explosions break it layer by layer.</summary>
    public class Soil : Core.Ability.Ability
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
