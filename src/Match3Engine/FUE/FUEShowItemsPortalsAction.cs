/*
 * Show-items tutorial step that marks portal slots. Its step data collects the world positions of
 * slots whose Portal substrate has the configured isInput value.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsPortalsAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchPortalsStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
    
    [Serializable]
    public class FUESearchPortalsStepData : FUESearchStepData
    {
        public bool isInput;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            // Slots without a Portal substrate are skipped. With isInput false, only portals whose
            // isInput is false are kept.
            var portalSlots = MonoSingleton<FieldAssistant>.Instance.allSlots.FindAll(x =>
                x.GetSubstrate<Portal>() != null &&
                x.GetSubstrate<Portal>().isInput == isInput);
            for (int i = 0; i < portalSlots.Count; i++)
            {
                positions.Add(portalSlots[i].transform.position);   
            }
            return base.GetPositions();
        }
    }
}
