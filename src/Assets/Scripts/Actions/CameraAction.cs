/*
 * Quest action that freezes the main camera for scripted control. It then either follows a
 * character's camera point or moves toward a fixed target or waypoint position, and finishes when
 * the camera stops moving. Finish unfreezes the camera and, with DetachCamera set, resets its
 * target at high priority. In that mode Start only freezes, so Update finishes once the camera is
 * idle. ForceFinish only unfreezes.
 */
using CharacterSystem;

using Assets.Scripts.Actions;
using Assets.Scripts.Quests;

using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class CameraAction : ScActionBase
    {

        public Vector2 Target;
        public string pointId;
        public string CharacterToFollow;
        public bool DetachCamera = false;
        /// <summary>
        /// Inside this class the name Time refers to this field, not UnityEngine.Time. It is passed
        /// to the camera's quest move calls but not to the immediate move.
        /// </summary>
        public float Time = 0;
        public bool Immediately = false;

        private CameraController _cameraController;

        public override void Start()
        {
            base.Start();

            _cameraController = MonoSingleton<GameController>.Instance.GetMainCamera();
            // Stays frozen while the action runs, and both Finish and ForceFinish clear it.
            _cameraController.IsFreezed = true;
            if (!DetachCamera)
            {
                if (!string.IsNullOrEmpty(CharacterToFollow))
                {
                    BaseCharacter character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(CharacterToFollow);
                    // Uses Unity object truthiness. A missing character leaves the camera where it
                    // is, frozen until Update sees it idle.
                    if (character)
                        _cameraController.SetTargetTransformByQuest(character.CameraPoint, _cameraController.CutsceneLerpValue, Time);
                }
                else
                {
                    Vector2 t = Target;
                    // A waypoint id overrides Target when the point exists, and an unknown id
                    // falls back to Target.
                    if (!string.IsNullOrEmpty(pointId))
                    {
                        IWaypointNode point = MonoSingleton<GameController>.Instance.WayPoints.WaypointSystem.GetPointById(pointId);
                        if (point != null)
                        {
                            t = point.Position;
                        }
                    }
                    if (Immediately) 
                    {
                        // The old scene system maps the 2D target onto the ground plane. Target
                        // (4, 7) becomes (4, 0, 7) there, and (4, 7, 0) otherwise.
                        _cameraController.MoveCameraByTargetPositionImmediately(ResourceManager.GetSceneSettings().oldSystem ? new Vector3(t.x, 0, t.y) : new Vector3(t.x, t.y));
                    }
                    else
                    {
                        Vector3 targetPosition = ResourceManager.GetSceneSettings().oldSystem ? new Vector3(t.x, 0, t.y) : new Vector3(t.x, t.y);
                        _cameraController.MoveCameraByQuestTargetPosition(targetPosition, Time);
                    }
                }
                       
            }
        }

        public override void Finish()
        {
            base.Finish();
            if (DetachCamera)
            {
                _cameraController.ResetTargetTransform(CameraController.CommandPriority.High);
            }
            _cameraController.IsFreezed = false;

        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Checked because the field is assigned only in Start.
            if (_cameraController)
            {
                _cameraController.IsFreezed = false;
            }
        }

        public override void Update()
        {
            if (!_cameraController.IsMovingToTarget)
            {
                Finish();
            }
        }

    }
}
