using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A 2x2 bag: hits next to it make it throw popcorn onto plain chips around the board, and
    /// once it has thrown all its popcorn it is gone.
    /// </summary>
    public class PopcornBag : ObstacleChip
    {
        private int _spawnCount;
        private int _hits;

        public bool isMain => parentSlot != null;

        public void Initialize(int spawnCount)
        {
            _spawnCount = spawnCount;
            LockGravity = true;
        }

        public Vector3 GetChipCenter()
        {
            return transform.position + new Vector3(0.5f, 0.5f) * FieldAssistant.Instance.slotOffset;
        }

        /// <summary>Throws the popcorn gathered by the hits since the last turn (or one when forced).</summary>
        public void TryCrush(bool force)
        {
            var count = force ? 1 : _hits;
            _hits = 0;
            for (; count > 0 && _spawnCount > 0; count--, _spawnCount--)
            {
                var slot = FieldAssistant.Instance.GetRandomSlot(null, s => FieldAssistant.Instance.CanReplaceChip(s, true));
                if (!slot)
                    break;
                slot.GetChip().HideChip();
                FieldAssistant.Instance.GetNewChip<Popcorn>("Popcorn", slot);
            }

            if (_spawnCount <= 0)
                Crush();
        }

        protected override bool DoMatchNear(int nearId)
        {
            _hits++;
            PlayAnimation("Hit");
            return true;
        }
    }
}
