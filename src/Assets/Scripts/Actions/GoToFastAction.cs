/*
 * Walks a named character straight to a target. ChangeSpeed(true) is called on the movement
 * controller before the move, and ChangeSpeed(false) on Finish. There are no transitional points
 * and no post action. GetAction resolves pointId once, and Update finishes the action when the
 * controller stops moving.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class GoToFastAction : ScActionBase
    {
        public string characterName = "Alice";
        public int directionToLookAfter;
        public float speed = 2f;
        public string pointId;
        public Vector3 target;
        public bool moveBackwards;
        
        private MovementController _characterMoveController;

        /// <summary>
        /// Returns this same instance. An empty or unknown pointId keeps the serialized target.
        /// </summary>
        public override ScActionBase GetAction(Quests.Quest ParentQuest)
        {
            base.Start();

            if (!string.IsNullOrEmpty(pointId))
            {
                var point = GameController.Instance.WayPoints.WaypointSystem.GetPointById(pointId);
                if (point != null)
                    target = point.Position;
            }
            
            this.ParentQuest = ParentQuest;
            
            return this;
        }

        public override void Start()
        {
            base.Start();

            var character = GameController.Instance.Characters.GetCharacterByName(characterName);

            if (character == null)
            {
                Finish();
                return;
            }
            
            _characterMoveController = character.MovementController;

            if (_characterMoveController != null)
            {
                // The speed change is applied before MoveToTarget, so the move starts with it.
                _characterMoveController.ChangeSpeed(true);
                _characterMoveController.BackwardMovingOn = moveBackwards;
                _characterMoveController.MoveToTarget(target, speed, directionToLookAfter, false);
            }
        }

        public override void Finish()
        {
            // Reversed only when a controller was found, which is also the only case where Start
            // changed it.
            if (_characterMoveController != null)
            {
                _characterMoveController.Stop();
                _characterMoveController.ChangeSpeed(false);
            }
            
            base.Finish();
        }

        public override void Update()
        {
            // Polled each frame. A missing controller or one no longer moving ends the action.
            if (_characterMoveController == null || !_characterMoveController.IsMoving)
                Finish();
        }
    }
}
