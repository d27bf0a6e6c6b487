namespace Match3Engine
{
    /// <summary>A fruit box: hits next to it fill it level by level; full, it is collected.</summary>
    public class Fruitbox : ObstacleChip
    {
        private int _level;

        public void Initialize(int level)
        {
            _level = level;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (++_level < Constants.FRUITBOX_MAX_LEVEL)
            {
                PlayAnimation("Level" + _level);
                return true;
            }

            return Crush();
        }
    }
}
