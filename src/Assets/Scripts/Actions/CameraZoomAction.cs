/*
 * Quest action that asks the main camera to zoom to a value, optionally at once and past its
 * constraints. An immediate zoom finishes in Start. Otherwise Update finishes the step once the
 * camera stops zooming or its object is inactive, so an inactive camera cannot hold the step open.
 */
using CharacterSystem;

using Assets.Scripts.Actions;
using Assets.Scripts.Quests;

using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class CameraZoomAction : ScActionBase
    {

        public float zoomValue;
        public bool immediately = false;
        public bool ignoreConstraints = false;

        private CameraController _cameraController;

        public override void Start()
        {
            base.Start();

            _cameraController = MonoSingleton<GameController>.Instance.GetMainCamera();

            if (immediately)
            {
				_cameraController.ZoomCameraByQuest(zoomValue, true, ignoreConstraints);
                Finish();
            }
            else
            {
                _cameraController.ZoomCameraByQuest(zoomValue, false, ignoreConstraints);
            }
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            if (!_cameraController.gameObject.activeSelf || !_cameraController.IsZooming)
            {
                Finish();
            }
        }

    }
}
