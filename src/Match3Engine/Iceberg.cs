namespace Match3Engine
{
    /// <summary>
    /// A 2x2 iceberg: each turn it freezes chips around the board (while its freeze level allows)
    /// and hits next to it melt it block by block.
    /// </summary>
    public class Iceberg : ObstacleChip
    {
        private int _maxFreezeLevel;
        private int _blockLevel;
        private int _spawnCount;

        public bool isMain => parentSlot != null;

        public void Initialize(int maxFreezeLevel, int blockLevel, int spawnCount)
        {
            _maxFreezeLevel = maxFreezeLevel;
            _blockLevel = blockLevel;
            _spawnCount = spawnCount;
            LockGravity = true;
        }

        /// <summary>Covers random free chips with ice, or thickens ice below the maximum level.</summary>
        public void TrySpawnIce()
        {
            var fa = FieldAssistant.Instance;
            for (var i = 0; i < _spawnCount; i++)
            {
                var slot = fa.GetRandomSlot(null, s => s.GetChip() is Berry && !s.GetChip().destroing &&
                    (!s.GetChip().GetFirstAbility() || s.GetChip().GetFirstAbility<Ice>() && s.GetChip().GetFirstAbility<Ice>().power < _maxFreezeLevel));
                if (!slot)
                    return;
                var ice = slot.GetChip().GetFirstAbility<Ice>();
                if (ice)
                    ice.power++;
                else
                    fa.SetIce(slot.GetChip(), 1);
            }
        }

        private bool Hit()
        {
            if (--_blockLevel > 0)
            {
                PlayAnimation("Hit");
                return true;
            }

            return Crush();
        }

        protected override bool DoMatchNear(int nearId)
        {
            return Hit();
        }
    }
}
