/*
 * Walks a named character to a target point, optionally through transitional waypoints, and
 * finishes when its movement controller stops moving. GetAction turns pointId into the target
 * vector. Start looks up the character and calls the overridable MoveToTarget, and Update polls
 * the controller. On Finish, movement is stopped and one post action runs: an AI special idle if
 * postIdleName is set, otherwise a trigger animation after facing postDirectionToLook. Subclasses
 * change only how the move is issued.
 */
using System.Collections.Generic;
using UnityEngine;
using CharacterSystem;

namespace Assets.Scripts.Actions
{
    public class GoToAction : ScActionBase
    {
        public string characterName = "Alice";
        public int directionToLookAfter;
        public float speed = 2f;
        public string pointId;
        public Vector3 target;
        public bool moveBackwards;

        // 1 slot - extra idle after point
        public string postIdleName;

        // 2 slot - play extra animation before idle after point
        public string postAnimationName;
        public int postDirectionToLook;

        [SerializeField]
        protected MovementController _characterMoveController;
        /// <summary>
        /// These waypoint ids are resolved when the move starts, while pointId is resolved earlier
        /// in GetAction.
        /// </summary>
        [SerializeField]
        private string[] _transitionalPoints;

        /// <summary>
        /// Returns this same instance with ParentQuest set. If pointId is empty or unknown, target
        /// keeps its serialized value.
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

            BaseCharacter character = GameController.Instance.Characters.GetCharacterByName(characterName);

            // A missing character ends the action at once. Finish still runs the post action,
            // which then finds no character either.
            if (character == null)
            {
                Finish();
                return;
            }

            _characterMoveController = character.MovementController;
            // Without a movement controller no move is issued, and the first Update finishes the
            // action.
            if (_characterMoveController != null)
                MoveToTarget(character);
        }

        public override void Finish()
        {
            if (_characterMoveController != null)
                _characterMoveController.Stop();

            PlaySpecialPostAction();

            base.Finish();
        }

        protected virtual void MoveToTarget(BaseCharacter character)
        {
            _characterMoveController.BackwardMovingOn = moveBackwards;

            var task = new PathFindingTask();
            task.endPosition = target;

            // Unknown transitional ids are skipped, so the list can be shorter than the array.
            // Found points are added in array order.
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

            _characterMoveController.MoveToTarget(task, speed, directionToLookAfter, false);
        }

        public override void Update()
        {
            // Polled each frame. A missing controller or one no longer moving ends the action.
            if (_characterMoveController == null || !_characterMoveController.IsMoving)
                Finish();
        }

        /// <summary>
        /// postIdleName takes priority. postAnimationName is used only when no idle name is set.
        /// </summary>
        void PlaySpecialPostAction()
        {
            if (!string.IsNullOrEmpty(postIdleName))
            {
                TryPlaySpecialPostAction();
            }
            else if (!string.IsNullOrEmpty(postAnimationName))
            {
                BaseCharacter character = GameController.Instance.Characters.GetCharacterByName(characterName);
                if (character != null)
                {
                    if (character.MovementController != null)
                        character.MovementController.SetDirection(postDirectionToLook);

                    character.AnimController.PlayTriggerAnimation(postAnimationName, false);
                }
            }
        }

        void TryPlaySpecialPostAction()
        {
            var mainCharacter = GameController.Instance.Characters.GetCharacterByName(characterName);

            if (mainCharacter != null && mainCharacter.CharacterAI != null)
            {
                // The AI is enabled before the special idle is requested by name.
                mainCharacter.CharacterAI.Enable(true, false);
                mainCharacter.CharacterAI.RunRandomSpecialAction(postIdleName, true);
            }
            else
            {
                // The failure is logged only when debug mode is on in the general settings.
                if (ResourceManager.GetGeneralSettings().DebugMode)
                {
                    Debug.LogErrorFormat("SpecialIdleAction: Character or MainCharacterAI or idleName  is null. {0}", characterName);
                }
            }
        }
    }
}
