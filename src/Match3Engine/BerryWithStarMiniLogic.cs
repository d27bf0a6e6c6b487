/*
 * Controls how star-berry chips spawn. Initialize chooses the chip ids that may appear.
 * ChipGenerationHandler, a SlotGenerator.OnChipGenerated handler, adds those ids to ChipSet with
 * the born chance while the goal still needs chips, and removes them otherwise. The static
 * CollectAllBerries flag is cleared on initialize, reset and destroy, so a stale value cannot leak
 * into the next level.
 */
using System;
using System.Collections.Generic;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    public class BerryWithStarMiniLogic : SpawnRestrictionMiniLogic<BerryWithStar>
    {
        private List<int> _randStars = new List<int>();
        public static bool CollectAllBerries;

        protected override Goal GetGoal(FieldData fd)
        {
            return fd.starGoal1;
        }

        protected override void InitChip() {}

        protected override void OnDestroy()
        {
            base.OnDestroy();
            CollectAllBerries = false;
        }

        public override void Initialize(FieldData fd)
        {
            CollectAllBerries = false;
            // A zero chance on the goal is replaced with 100 before base.Initialize runs.
            if (fd.starGoal1 != null && fd.starGoal1.chance == 0)
            {
                fd.starGoal1.chance = 100;
            }

            // Colour id 47 switches to all-berries mode, with one id per fruit equal to 40 plus
            // its num, so fruit num 3 gives chip id 43. Any other colour id spawns only that id.
            if (fd.starGoal1.colorId == 47)
            {
                CollectAllBerries = true;

                for (int i = 0; i < fd.fruits.Length; i++)
                {
                    _randStars.Add(40 + fd.fruits[i].num);
                }
            }
            else
            {
                _randStars.Add(fd.starGoal1.colorId);
            }

            _chipId = fd.starGoal1.colorId;
            
            base.Initialize(fd);
        }

        public override void ResetAll()
        {
            base.ResetAll();
            // Clearing is required because Initialize appends to _randStars rather than replacing
            // it.
            _randStars.Clear();
            CollectAllBerries = false;
        }

        protected override void ChipGenerationHandler(SlotGenerator slotGen)
        {
            bool IsEnoughToReachGoal = this.IsEnoughToReachGoal();

            // Ids join ChipSet only while the born chance is positive, the goal is not yet
            // reachable and fewer than _maxOnField chips are on the field. The HasChip checks keep
            // an id from being added or removed twice.
            if (_bornChance > 0 && !IsEnoughToReachGoal && _fieldChips.Count < _maxOnField)
            {
                for (int i = 0; i < _randStars.Count; i++)
                {
                    if (!ChipSet.HasChip(_randStars[i]))
                    {
                        ChipSet.AddChip(_randStars[i], _bornChance);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _randStars.Count; i++)
                {
                    if (ChipSet.HasChip(_randStars[i]))
                    {
                        ChipSet.RemoveChip(_randStars[i]);
                    }
                }
            }

            // Once the goal is reachable the handler unsubscribes itself, so later generations
            // stop changing ChipSet.
            if (IsEnoughToReachGoal)
            {
                SlotGenerator.OnChipGenerated -= ChipGenerationHandler;
            }
        }
    }
}
