namespace Match3Engine
{
    /// <summary>
    /// A chip of several levels: each match of its colour next to it (any colour when it has none),
    /// each explosion or clear takes a level; the last one crushes it.
    /// </summary>
    public abstract class LayeredChip : ObstacleChip
    {
        public int level;
        public int color;

        public void Initialize(int startLevel, int startColor)
        {
            level = startLevel;
            color = startColor;
        }

        private bool Hit()
        {
            if (destroing)
                return false;
            if (--level > 0)
            {
                PlayAnimation("Hit");
                return true;
            }

            return Crush();
        }

        protected override bool DoMatchNear(int nearId)
        {
            return (color < 0 || nearId == color) && Hit();
        }

        protected override bool DoExplode()
        {
            return Hit();
        }

        protected override bool DoClear()
        {
            return Hit();
        }
    }
}
