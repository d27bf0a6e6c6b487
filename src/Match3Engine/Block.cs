namespace Match3Engine
{
    /// <summary>A box over a slot or chip: matches next to it and explosions break it layer by layer.</summary>
    public class Block : LeveledAbility
    {
        public override bool OnMatchNear(int nearId)
        {
            OnInteract();
            return true;
        }
    }
}
