namespace Match3Engine
{
    /// <summary>A garden box: hits next to it fill it level by level; full, it is collected.</summary>
    public class GardenBox : ObstacleChip
    {
        private int _goalId;
        private int _level;

        public void Initialize(int goalId, int level)
        {
            _goalId = goalId;
            _level = level;
            id = goalId;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (++_level < Constants.GARDENBOX_MAX_LEVEL)
            {
                PlayAnimation("Level" + _level);
                return true;
            }

            return Crush();
        }
    }
}
