/*
 * Applies a lock flag to board slots at configured coordinates during a tutorial step. PlayAction
 * finds each coordinate in the field's slot list and copies lockDoubleTap into both that slot's
 * lockDoubleTap and locked fields, then finishes at once. The step data and finish condition are
 * returned as configured.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

[NodeGroup("Action")]
public class FUEBlockBombsAction : FUEAction {
    [SerializeField]
    protected FUESimpleStepData data;
    [SerializeField]
    protected FUEFinishedCondition condition;

    [SerializeField]
    protected bool lockDoubleTap;

    [SerializeField]
    protected Vector2Int[] bombs;

    public override FUEBaseStepData GetActionData() {
        return data;
    }

    public override FUECondition GetActionFinishCondition() {
        return condition;
    }

    public override IEnumerator PlayAction()
    {
        for (int i = 0; i < bombs.Length; i++)
        {
            var cachedSlot = MonoSingleton<FieldAssistant>.Instance.allSlots.Find(slot => slot.x == bombs[i].x && slot.y == bombs[i].y);
            // A coordinate with no matching slot is skipped without error.
            if (cachedSlot)
            {
                cachedSlot.lockDoubleTap = lockDoubleTap;
                cachedSlot.locked = lockDoubleTap;
            }
        }
        yield break;
    }
}
