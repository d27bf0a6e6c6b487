/*
 * Show-items tutorial step that takes its marker positions from a serialized
 * FUESearchStonesStepData.
 */
using System;
using Assets.Scripts.Cutscene;
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsStoneAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchStonesStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
