namespace Match3Engine
{
    /// <summary>Soil over a chip: matches next to it and explosions break it layer by layer.</summary>
    public class Soil : LeveledAbility
    {
        public override bool OnMatchNear(int nearId)
        {
            OnInteract();
            return true;
        }
    }
}
