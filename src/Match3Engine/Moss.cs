using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Moss: it cracks when a match happens next to it; after a turn in which no moss cracked,
    /// it spreads onto one plain chip beside it.
    /// </summary>
    public class Moss : ObstacleChip
    {
        private static bool _crushed;
        private static int _turnFrame = -1;

        private int _skinId;

        public void Initialize(int skinId)
        {
            _skinId = skinId;
            PlayAnimation("Skin" + skinId);
        }

        public void DoInteraction(bool spread)
        {
            if (!spread || _turnFrame == Time.frameCount)
                return;
            if (_crushed)
            {
                _crushed = false;
                _turnFrame = Time.frameCount;
                return;
            }

            var fa = FieldAssistant.Instance;
            var target = fa.GetSlotAround(parentSlot, s => s.x == parentSlot.x || s.y == parentSlot.y ? fa.CanReplaceChip(s, true) : false);
            if (!target)
                return;

            _turnFrame = Time.frameCount;
            target.GetChip().HideChip();
            fa.GetNewChip<Moss>("Moss", target).Initialize(_skinId);
        }

        protected override bool DoMatchNear(int nearId)
        {
            _crushed = true;
            return Crush();
        }
    }
}
