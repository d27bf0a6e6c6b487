/*
 * Passes the serialized flag to the main camera's DisableCameraConstraints and finishes inside
 * Start.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class DisableCameraConstraintsAction : ScActionBase
    {
        /// <summary>
        /// Forwarded unchanged; CameraController decides what true and false mean.
        /// </summary>
        [SerializeField]
        private bool _value;

        public override void Start()
        {
            base.Start();

            DisableCameraConstraints();
            Finish();
        }

        private void DisableCameraConstraints()
        {
            CameraController camera = GameController.Instance.GetMainCamera();
            camera.DisableCameraConstraints(_value);
        }
    }
}
