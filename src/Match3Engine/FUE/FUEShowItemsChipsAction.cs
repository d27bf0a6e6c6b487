/*
 * Show-items tutorial step that takes its marker positions from a serialized
 * FUESearchByChipStepData.
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsChipsAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchByChipStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
