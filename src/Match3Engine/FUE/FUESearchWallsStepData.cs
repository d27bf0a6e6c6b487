/*
 * Finds every field slot whose four wall flags exactly match the configured rightWall, leftWall,
 * topWall and bottomWall values, and feeds their world positions into the inherited positions list
 * before returning the base result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchWallsStepData : FUESearchStepData
    {
        public bool rightWall;

        public bool leftWall;

        public bool topWall;

        public bool bottomWall;

        public override List<Vector2> GetPositions()
        {
            this.positions.Clear();
            // The match is exact on all four sides, so with every flag false only slots with no
            // walls at all are picked, not every slot.
            List<Slot> list = MonoSingleton<FieldAssistant>.Instance.allSlots.FindAll((Slot x) => x.GetWall(Side.Right) == this.rightWall && x.GetWall(Side.Left) == this.leftWall && x.GetWall(Side.Top) == this.topWall && x.GetWall(Side.Bottom) == this.bottomWall);
            for (int i = 0; i < list.Count; i++)
            {
                this.positions.Add(list[i].transform.position);
            }
            return base.GetPositions();
        }
    }
}
