namespace Match3Engine
{
    /// <summary>A bottle of ladybugs: each hit next to it lets one out; empty, it breaks.</summary>
    public class Bottle : ObstacleChip
    {
        private int _ladybugs;

        public void Initialize(int ladybugs)
        {
            _ladybugs = ladybugs;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (--_ladybugs > 0)
            {
                SessionAssistant.logic.Collect(new CollectItemData { id = id, item = transform, bornPos = transform.position, simple = true });
                PlayAnimation("Hit");
                return true;
            }

            return Crush();
        }
    }
}
