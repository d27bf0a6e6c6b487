/*
 * GetAction returns a new GoToRandomServiceAction each time, copying this action's settings. That
 * service action picks one of the listed waypoints at random on Start, then runs GoToAction's
 * walk. The two slow-down classes override MoveToTarget to pass an extra slowDownSpeed, and they
 * skip transitional points.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class GoToRandomAction : ScActionBase
    {
        public string characterName = "Alice";
        public int directionToLookAfter;
        public float speed = 2f;
        public List<string> points = new List<string>();

        public override ScActionBase GetAction(Quests.Quest ParentQuest)
        {
            var act = ScriptableObject.CreateInstance<GoToRandomServiceAction>() as GoToRandomServiceAction;
            act.characterName = characterName;
            act.directionToLookAfter = directionToLookAfter;
            // Target starts at the origin. If no point is picked or the picked id is unknown, the
            // character walks to (0, 0, 0).
            act.target = Vector3.zero;
            // The list reference is assigned, so the service action shares this action's list.
            act.points = points;
            act.speed = speed;
            act.DoNotWaitForFinish = DoNotWaitForFinish;
            act.ParentQuest = ParentQuest;

            return act;
        }
    }
}

public class GoToRandomServiceAction : Assets.Scripts.Actions.GoToAction
{
    public List<string> points = new List<string>();

    public override void Start()
    {
        if (points.Count > 0)
        {
            // The integer Random.Range excludes its upper bound; with 3 points the index is 0, 1
            // or 2.
            var pointId = points[UnityEngine.Random.Range(0, points.Count)];

            if (!string.IsNullOrEmpty(pointId))
            {
                var point = GameController.Instance.WayPoints.WaypointSystem.GetPointById(pointId);
                if (point != null)
                    target = point.Position;
            }

        }

        // Runs after the target is chosen, because GoToAction.Start issues the move.
        base.Start();
    }
}

namespace Assets.Scripts.Actions
{
    public class GoToSlowDownAction : GoToAction
    {
        public float slowDownSpeed;

        /// <summary>
        /// Moves straight to target with slowDownSpeed added; _transitionalPoints are not used
        /// here.
        /// </summary>
        protected override void MoveToTarget(BaseCharacter character)
        {
            _characterMoveController.BackwardMovingOn = moveBackwards;
            _characterMoveController.MoveToTarget(target, speed, slowDownSpeed, directionToLookAfter, false);
        }
    }

    public class GoToSlowDownAndDeleteAction :GoToAndDeleteAction
    {
        public float slowDownSpeed;

        protected override void MoveToTarget(BaseCharacter character)
        {
            _characterMoveController.BackwardMovingOn = moveBackwards;
            // Passes a fixed direction of 1 and true as the last argument.
            _characterMoveController.MoveToTarget(Target, Speed, slowDownSpeed, 1, true);
        }
    }
}
