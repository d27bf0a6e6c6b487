/*
 * Fills the static BombRocket.fueBlockedSlots list with board slots during a tutorial step.
 * PlayAction resolves each configured coordinate through the field assistant and completes at
 * once. The step data and finish condition are returned as configured.
 */
using Match3Engine;
using Match3Engine.FUE;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Cutscene;
using System;

[NodeGroup("Action")]
public class FUEBlockSlotsAction : FUEAction
{
    [SerializeField]
    protected FUESimpleStepData data;
    [SerializeField]
    protected FUEFinishedCondition condition;

    [Tooltip("List of unavailable slots for BombRocket")]
    public List<Vector2Int> blockedSlots;

    public override FUEBaseStepData GetActionData()
    {
        return data;
    }

    public override FUECondition GetActionFinishCondition()
    {
        return condition;
    }

    public override IEnumerator PlayAction()
    {
        // When blockedSlots is null the static list keeps its old contents. Otherwise it is
        // replaced by a fresh list, which drops entries left by an earlier step.
        if (blockedSlots != null)
        {
            BombRocket.fueBlockedSlots = new List<Slot>();
            
            for (int i = 0; i < blockedSlots.Count; i++)
            {
                var curSlot = MonoSingleton<FieldAssistant>.Instance.GetSlot(blockedSlots[i].x, blockedSlots[i].y);
                // Coordinates that resolve to no slot are skipped, and a repeated slot is stored
                // once, so [(1,2),(1,2)] yields one entry.
                if (curSlot && !BombRocket.fueBlockedSlots.Contains(curSlot))
                {
                    BombRocket.fueBlockedSlots.Add(curSlot);
                }
            }
        }
        yield break;
    }
}
