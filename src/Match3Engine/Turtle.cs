namespace Match3Engine
{
    /// <summary>A turtle (turtle goal, id 52): it hides when a match of one of its colours happens next to it.</summary>
    public class Turtle : ObstacleChip
    {
        private bool _moveRight;
        private string _colors;

        public void Initialize(bool moveRight, string colors)
        {
            _moveRight = moveRight;
            _colors = colors ?? string.Empty;
            transform.localScale = new UnityEngine.Vector3(_moveRight ? 1 : -1, 1, 1);
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (nearId >= 0 && _colors.Length > 0 && _colors.IndexOf((char)('0' + nearId)) < 0)
                return false;
            return Crush();
        }
    }
}
