/*
 * A quest action that makes sure a named character is in the scene, walks it to a target position,
 * and then plays a closing idle or animation. GetAction looks up the target waypoint and binds the
 * quest. Start reuses a registered character or spawns one, then hands a path request to its
 * MovementController. Update checks every frame whether the character is still moving and calls
 * Finish once it stops. Finish stops movement and runs the post-move idle or trigger. GetAction
 * must run before Start, otherwise `target` keeps its serialized value.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Quests;
using Assets.Scripts.Core;
using CharacterSystem;


namespace Assets.Scripts.Actions
{
    public class AddCharacterWithGoToAction : ScActionBase
    {
        /// <summary>
        /// Used both as the registry lookup key and, in AddCharacter, as the prefab name when
        /// characterPrefabName is empty.
        /// </summary>
        public string characterName = "Alice";
        public string characterPrefabName;
        public string characterSkin;
        /// <summary>
        /// The default of -1 is passed unchanged to the movement controller's direction calls,
        /// which decide what it means.
        /// </summary>
        public int postDirectionToLook = -1;
        public string createPointId;
        public string targetpointId;
        /// <summary>
        /// GetAction overwrites this when targetpointId resolves to a waypoint; otherwise the
        /// inspector value is used.
        /// </summary>
        public Vector3 target;
        public bool moveBackwards;
        public float speed = 2f;
        public string postIdleName;
        public string postAnimationName;
        public bool AIEnabled;

        [SerializeField]
        private string[] _transitionalPoints;
        /// <summary>
        /// Spawn position; it stays at Vector3.zero unless createPointId resolves to a waypoint.
        /// </summary>
        private Vector3 characterPosition;

        /// <summary>
        /// Stays null when the character has no movement controller, and Update then finishes the
        /// action on its next call.
        /// </summary>
        protected MovementController _characterMoveController;

        public override ScActionBase GetAction(Quest ParentQuest)
        {
            base.Start();

            if (!string.IsNullOrEmpty(targetpointId))
            {
                var pos = GameController.Instance.WayPoints.WaypointSystem.GetPointById(targetpointId);
                if (pos != null)
                {
                    target = pos.Position;
                }
            }

            this.ParentQuest = ParentQuest;
            return this;
        }

        public override void Start()
        {
            base.Start();

            // Check if character currently not on the scene, o.w we should use current character
            var isAlreadyOnScene = GameController.Instance.Characters.GetCharacterByName(characterName);
            // A character already registered under characterName is reused as is; only a missing
            // one is spawned.
            if (isAlreadyOnScene == null)
            {
                isAlreadyOnScene = AddCharacter();
                // AddCharacter has already called Finish when spawning failed, so there is nothing
                // left to do here.
                if (isAlreadyOnScene == null)
                    return;
            }
            
            _characterMoveController = isAlreadyOnScene.MovementController;
            if (_characterMoveController != null)
                MoveToTarget(isAlreadyOnScene);
        }

        public override void Finish()
        {
            if (_characterMoveController != null)
            {
                // Movement is stopped before PlaySpecialPostAction, so the post direction and
                // animation apply to a character that is standing still.
                _characterMoveController.Stop();
            }

            PlaySpecialPostAction();
            base.Finish();
        }

        protected virtual void MoveToTarget(BaseCharacter character)
        {
            // CharacterAnimatorController reads BackwardMovingOn every frame to choose between its
            // forward and backward speed parameters.
            _characterMoveController.BackwardMovingOn = moveBackwards;

            var task = new PathFindingTask { endPosition = target };
            if (_transitionalPoints != null && _transitionalPoints.Length > 0)
            {
                // The capacity is the number of ids, but only resolved waypoints are added, so
                // three ids with one unknown give two positions.
                task.transitionalPositions = new List<Vector3>(_transitionalPoints.Length);
                for (var i = 0; i < _transitionalPoints.Length; i++)
                {
                    var wayPoint = GameController.Instance.WayPoints.WaypointSystem.GetPointById(_transitionalPoints[i]);
                    if (wayPoint != null)
                    {
                        task.transitionalPositions.Add(wayPoint.Position);
                    }
                }
            }
            _characterMoveController.MoveToTarget(task, speed, postDirectionToLook);
        }

        public override void Update()
        {
            // Finishes on the first frame the controller reports it is not moving, and also when
            // there is no controller at all.
            if (_characterMoveController == null ||
                !_characterMoveController.IsMoving)
                Finish();
        }

        private void PlaySpecialPostAction()
        {
            // postIdleName takes precedence; postAnimationName is used only when no idle name is
            // set.
            if (!string.IsNullOrEmpty(postIdleName))
            {
                TryPlaySpecialPostAction();
            }
            else if (!string.IsNullOrEmpty(postAnimationName))
            {
                var character = GameController.Instance.Characters.GetCharacterByName(characterName);
                if (character != null)
                {
                    // The character turns to postDirectionToLook before the trigger fires, so the
                    // animation plays facing that way.
                    if (character.MovementController != null)
                        character.MovementController.SetDirection(postDirectionToLook);
                    character.AnimController.PlayTriggerAnimation(postAnimationName);
                }
            }
        }

        private void TryPlaySpecialPostAction()
        {
            var character = GameController.Instance.Characters.GetCharacterByName(characterName);

            if (character != null && character.CharacterAI != null)
            {
                // The AI is enabled before a special action is forced; with force set to true, any
                // special stage already running is dropped.
                character.CharacterAI.Enable(true);
                character.CharacterAI.RunRandomSpecialAction(postIdleName, true);
            }
            else
            {
                if (ResourceManager.GetGeneralSettings().DebugMode)
                    Debug.LogErrorFormat("SpecialIdleAction: Character or MainCharacterAI or idleName  is null. {0}", characterName);
            }
        }

        private BaseCharacter AddCharacter()
        {
            // The prefab name is chosen before characterName gets its default, so if both fields
            // are empty, pName stays empty.
            var pName = characterPrefabName;
            if (string.IsNullOrEmpty(characterPrefabName))
                pName = characterName;

            if (string.IsNullOrEmpty(characterName))
                characterName = "Alice";

            if (!string.IsNullOrEmpty(createPointId))
            {
                var pos = GameController.Instance.WayPoints.WaypointSystem.GetPointById(createPointId);
                if (pos != null)
                {
                    characterPosition = pos.Position;
                }
            }

            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.Log("AddCharacterAction " + Time.time + " " + pName);

            // Spawned with a yaw of 180 degrees; AIEnabled is passed as the idle flag and decides
            // whether the AI starts enabled.
            var character = MonoSingleton<GameController>.Instance.Characters.CreateCharacterInScene(pName, characterPosition, new Vector3(0, 180, 0), AIEnabled, characterSkin);
            if (character == null)
            {
                Finish();
                return null;
            }

            var movementAgent = character.MovementController;
            if (movementAgent != null)
            {
                movementAgent.DoNotDeleteAfter();
                movementAgent.SetDirectionImmediately(postDirectionToLook);
            }

            var charAI = character.CharacterAI;
            if (charAI != null)
            {
                // The AI is paused exactly when AIEnabled is false.
                charAI.Pause(!AIEnabled);
            }

            // The new character is added to the StorageController cache after it is created.
            MonoSingleton<StorageController>.Instance.AddCharactersInCache(character);
            return character;
        }
    }
}
