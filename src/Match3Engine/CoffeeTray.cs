namespace Match3Engine
{
    /// <summary>A 2x2 coffee tray: hits next to it take its cups one by one; empty, it is collected.</summary>
    public class CoffeeTray : ObstacleChip
    {
        private int _cups = 4;

        public void Initialize()
        {
            LockGravity = true;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (--_cups > 0)
            {
                PlayAnimation("Cup" + _cups);
                return true;
            }

            return Crush();
        }
    }
}
