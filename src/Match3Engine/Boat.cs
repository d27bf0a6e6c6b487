namespace Match3Engine
{
    /// <summary>A boat carrying a colour: matches of its colour next to it charge it; charged, it sails off and is collected.</summary>
    public class Boat : ObstacleChip
    {
        private int _colorId;
        private int _energy;
        private UnityEngine.Vector3 _direction;

        public void Initialize(int colorId, int energy, int moveSide)
        {
            _colorId = colorId;
            _energy = energy;
            _direction = moveSide == 0 ? UnityEngine.Vector3.up : moveSide == 1 ? UnityEngine.Vector3.down : moveSide == 2 ? UnityEngine.Vector3.left : UnityEngine.Vector3.right;
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (nearId >= 0 && nearId != _colorId)
                return false;
            if (--_energy > 0)
                return true;
            transform.position += _direction * FieldAssistant.Instance.slotOffset;
            return Crush();
        }
    }
}
