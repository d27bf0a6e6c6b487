namespace Match3Engine
{
    /// <summary>A cap over free moves: cracked by a match next to it, it gives its moves to the player.</summary>
    public class Cap : ObstacleChip
    {
        private int _moves;

        public void Initialize(int moves)
        {
            _moves = moves;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (!Crush())
                return false;
            SessionAssistant.logic.AddExtraMoves(_moves);
            return true;
        }
    }
}
