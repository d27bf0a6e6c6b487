/*
 * Supplies a wall-search step as the action data for the inherited FUEShowItemsAction behaviour.
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsWallsAction : FUEShowItemsAction
    {
        [SerializeField]
        protected FUESearchWallsStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return this.data;
        }
    }
}
