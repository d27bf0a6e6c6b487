/*
 * Sends a named character towards a target, with optional transitional waypoints, and removes it
 * from the scene. Start resolves pointId itself, issues the move with direction -1 and true as the
 * last argument, and finishes straight away without waiting for arrival. A character without a
 * movement controller is removed at once. ForceFinish stops movement and schedules the removal for
 * the end of the frame. GoToSlowDownAndDeleteAction overrides MoveToTarget.
 */
using System.Collections.Generic;
using UnityEngine;
using CharacterSystem;

namespace Assets.Scripts.Actions
{
    public class GoToAndDeleteAction : ScActionBase
    {
        public string CharacterName;
        public float Speed;
        public string pointId;
        public Vector3 Target;
        public bool moveBackwards;

        protected MovementController _characterMoveController;

        [SerializeField]
        private string[] _transitionalPoints;

        public override void Start()
        {
            base.Start();

            // Resolved on every Start. An empty or unknown pointId keeps the serialized Target.
            if (!string.IsNullOrEmpty(pointId))
            {
                var point = GameController.Instance.WayPoints.WaypointSystem.GetPointById(pointId);
                if (point != null)
                    Target = point.Position;
            }

            var character = GameController.Instance.Characters.GetCharacterByName(CharacterName);

            // Logs the quest id, or "null" when there is no parent quest, then ends the action.
            if (character == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found character by name. Name {0}, Quest: {1}", CharacterName, ParentQuest == null ? "null" : ParentQuest.Id);
                Finish();
                return;
            }

            _characterMoveController = character.MovementController;

            if (_characterMoveController == null)
            {
                Debug.LogErrorFormat("ActionIdleEnable: do not found _characterMoveController. CharacterName {0}", CharacterName);
                // The character is removed before the action finishes.
                DestroyObject();
                Finish();
                return;
            }

            MoveToTarget(character);
            Finish();
        }

        public override void ForceFinish()
        {
            if (_characterMoveController != null)
                _characterMoveController.Stop();

            // Removal is deferred through InvokeHelper until WaitForEndOfFrame, so it happens
            // after base.ForceFinish has already run.
            InvokeHelper.Invoke(DestroyObject, new WaitForEndOfFrame());

            base.ForceFinish();
        }

        public void DestroyObject()
        {
            // Logged only in debug mode, with Time.time to order removals.
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.Log("RemoveCharacterFromScene From GoToAndDelete " + Time.time + " " + CharacterName);

            GameController.Instance.Characters.RemoveCharacterFromScene(CharacterName);
        }

        protected virtual void MoveToTarget(BaseCharacter character)
        {
            _characterMoveController.BackwardMovingOn = moveBackwards;

            var task = new PathFindingTask();
            task.endPosition = Target;

            // Unknown transitional ids are skipped, as in GoToAction.
            if (_transitionalPoints != null && _transitionalPoints.Length > 0)
            {
                task.transitionalPositions = new List<Vector3>(_transitionalPoints.Length);
                for (int i = 0; i < _transitionalPoints.Length; i++)
                {
                    var route = GameController.Instance.WayPoints.WaypointSystem.GetPointById(_transitionalPoints[i]);
                    if (route != null)
                        task.transitionalPositions.Add(route.Position);
                }
            }

            // Unlike GoToAction, this passes a fixed -1 for direction and true as the last
            // argument.
            _characterMoveController.MoveToTarget(task, Speed, -1, true);
        }
    }
}
