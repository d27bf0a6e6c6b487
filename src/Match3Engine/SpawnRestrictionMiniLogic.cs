using System.Collections.Generic;
using Match3Level;

namespace Match3Engine
{
    /// <summary>
    /// Lets a goal chip spawn (with the goal's chance) only while the goal still needs more of it
    /// than the board holds, and no more than the goal's maximum on the field at once.
    /// </summary>
    public abstract class SpawnRestrictionMiniLogic<T> : LevelMiniLogic where T : Chip
    {
        protected int _chipId;
        protected int _bornChance;
        protected int _maxOnField;
        protected CollectLevelLogic.CollectingProgressData _collectData;

        protected List<T> _fieldChips => FieldAssistant.Instance.GetChips<T>();

        protected abstract Goal GetGoal(FieldData fd);

        protected abstract void InitChip();

        public override void Initialize(FieldData fd)
        {
            base.Initialize(fd);
            _complete = true;
            InitChip();
            var goal = GetGoal(fd);
            _bornChance = goal != null ? goal.chance : 0;
            _maxOnField = goal != null && goal.maxOnField > 0 ? goal.maxOnField : int.MaxValue;
            SessionAssistant.logic.OnInitialized += SetCollectData;
            SlotGenerator.OnChipGenerated += ChipGenerationHandler;
        }

        private void SetCollectData()
        {
            SessionAssistant.logic.OnInitialized -= SetCollectData;
            _collectData = SessionAssistant.logic.GetCollectingProgressData(_chipId);
        }

        protected virtual void OnDestroy()
        {
            SlotGenerator.OnChipGenerated -= ChipGenerationHandler;
        }

        /// <summary>Whether the chips on the board already cover what the goal still needs.</summary>
        protected virtual bool IsEnoughToReachGoal()
        {
            return _collectData == null || _collectData.collectedNow + _fieldChips.Count >= _collectData.need;
        }

        protected virtual void ChipGenerationHandler(SlotGenerator slotGen)
        {
            if (_bornChance > 0 && !IsEnoughToReachGoal() && _fieldChips.Count < _maxOnField)
            {
                if (!ChipSet.HasChip(_chipId))
                    ChipSet.AddChip(_chipId, _bornChance);
            }
            else if (ChipSet.HasChip(_chipId))
            {
                ChipSet.RemoveChip(_chipId);
            }
        }
    }
}
