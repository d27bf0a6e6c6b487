/*
 * Show-items tutorial step that marks ice on the board. Its step data returns the world positions
 * of slots whose chip has an Ice ability with the configured power.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsShellAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchShellStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
    
    [Serializable]
    public class FUESearchShellStepData : FUESearchStepData
    {
        public int power;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            // Only exact power matches count. For example, power 2 skips ice of power 1 or 3.
            var iceSlots = MonoSingleton<FieldAssistant>.Instance.allSlots.FindAll(x =>
                x.GetChip().GetAbility<Ice>() != null && x.GetChip().GetAbility<Ice>().power == power);
            for (int i = 0; i < iceSlots.Count; i++)
            {
                positions.Add(iceSlots[i].transform.position);   
            }
            return base.GetPositions();
        }
    }
}
