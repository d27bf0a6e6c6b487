/*
 * Collects the world positions of every field slot that has a Stone ability into the inherited
 * positions list, then returns whatever the base GetPositions produces from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchStonesStepData : FUESearchStepData
    {
        public override List<Vector2> GetPositions()
        {
            // Cleared first so that repeated calls don't pile up positions from earlier searches.
            this.positions.Clear();
            List<Slot> list = MonoSingleton<FieldAssistant>.Instance.allSlots.FindAll((Slot x) => x.GetAbility<Stone>() != null);
            for (int i = 0; i < list.Count; i++)
            {
                this.positions.Add(list[i].transform.position);
            }
            return base.GetPositions();
        }
    }
}
