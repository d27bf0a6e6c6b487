namespace Match3Engine
{
    /// <summary>An alarm clock: it rings off when a match happens next to it or it is blown up.</summary>
    public class AlarmClock : ObstacleChip
    {
        private int _alarm;

        public void Initialize(int alarm)
        {
            _alarm = alarm;
        }

        protected override bool DoMatchNear(int nearId)
        {
            PlayAnimation("Ring" + _alarm);
            return Crush();
        }
    }
}
