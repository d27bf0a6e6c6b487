/*
 * Gives a level helper logic with complete and failed flags: Initialize takes the field data,
 * Process advances the logic, and ResetAll clears the flags and cancels coroutines. The yogurt
 * variant reports complete from initialization on. It remembers the last yogurt count and a
 * collect-goal record fetched after session initialization. On each Process it runs at most one
 * coroutine, which may turn a chip beside a yogurt into a new yogurt.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    public class LevelMiniLogic : MonoBehaviour
    {
        /// <summary>
        /// Guards against overlapping runs; the yogurt variant keeps it set while its coroutine is
        /// pending.
        /// </summary>
        public bool isWork;

        protected bool _complete;
        protected bool _failed;

        public virtual bool IsComplete
        {
            get
            {
                return _complete;
            }
        }

        public virtual bool IsFailed
        {
            get
            {
                return _failed;
            }
        }

        public virtual void Initialize(FieldData fd)
        {
        }

        public virtual void Process()
        {
        }

        public virtual void ResetAll()
        {
            _complete = false;
            _failed = false;

            // Cancels a pending AddYogurt so it cannot add a yogurt after the reset.
            StopAllCoroutines();
            isWork = false;
        }
    }

    public class YogurtMiniLogic : LevelMiniLogic
    {
        private CollectLevelLogic.CollectingProgressData _collectedData;
        private int _prevYogurtCount;

        public override void Initialize(FieldData fd)
        {
            base.Initialize(fd);

            _complete = true;

            _prevYogurtCount = FieldAssistant.Instance.GetItems<Yogurt>().Count;

            // SetCollectData unsubscribes itself, so the record is fetched once, after the session
            // logic raises OnInitialized.
            SessionAssistant.logic.OnInitialized += SetCollectData;
        }

        private void SetCollectData()
        {
            SessionAssistant.logic.OnInitialized -= SetCollectData;
            _collectedData = SessionAssistant.logic.GetCollectingProgressData(16);
        }

        public override void ResetAll()
        {
            base.ResetAll();

            _prevYogurtCount = 0;
        }

        public override void Process()
        {
            if (!isWork)
            {
                isWork = true;

                StartCoroutine(AddYogurt());
            }
        }

        private IEnumerator AddYogurt()
        {
            yield return new WaitForSeconds(0.2f);

            // The field is inspected only once CanIWait is true and still true 0.2 seconds later.
            var needWait = !SessionAssistant.Instance.CanIWait();

            while (needWait)
            {
                while (!SessionAssistant.Instance.CanIWait())
                {
                    yield return 0;
                }

                yield return new WaitForSeconds(0.2f);

                needWait = !SessionAssistant.Instance.CanIWait();
            }

            var yogurts = FieldAssistant.Instance.GetItems<Yogurt>();

            // Spreads only if the count matches the last recorded one; e.g. recorded 4, now 3, so
            // 3 is stored and nothing spreads this run.
            if (_prevYogurtCount != yogurts.Count)
            {
                _prevYogurtCount = yogurts.Count;
                isWork = false;

                yield break;
            }

            List<Slot> _availableYogurtMoveSlots = new List<Slot>();

            // Qualifying straight neighbours are gathered; a slot beside two yogurts is listed
            // twice, which doubles its chance of being picked.
            foreach (var yogurt in yogurts)
            {
                if (yogurt.GetSlot() == null)
                {
                    continue;
                }

                foreach (var side in Utils.straightSides)
                {
                    var slot = yogurt.GetSlot()[side];
                    if (slot != null && !slot.waitChip && !slot.GetSubstrate<Transporter>() && !slot.GetFirstSlotAbility())
                    {
                        var chip = slot.GetChip();
                        if (chip != null && !chip.isSingle && !chip.GetAbility<Yogurt>() && !chip.GetAbility<Snail>() && !chip.GetAbility<Soil>() && !chip.GetAbility<Block>())
                        {
                            _availableYogurtMoveSlots.Add(slot);
                        }
                    }
                }
            }

            if (_availableYogurtMoveSlots.Count > 0)
            {
                var slot = _availableYogurtMoveSlots[Random.Range(0, _availableYogurtMoveSlots.Count)];
                var yogurt = FieldAssistant.Instance.GetNewAbility<Yogurt>("Yogurt", slot.GetChip());
                yogurt.Initialize();
                // The list predates the new yogurt, hence the +1: 3 becomes 4, so the next run
                // sees no change and may spread again.
                _prevYogurtCount = yogurts.Count + 1;

                if (_collectedData != null)
                {
                    _collectedData.need++;
                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SetCollectPanelSlotData(_collectedData.id, _collectedData.collected, _collectedData.need, true);
                }
            }

            isWork = false;
        }
    }
}
