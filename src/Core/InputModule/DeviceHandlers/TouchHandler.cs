/*
 * Polls touch input and raises pointer events in screen pixels from the first finger's phase.
 * Handle reads only the current frame's state, so it must be called every frame to see each Began
 * and Ended phase.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Core.InputModule.DeviceHandlers
{
    /// <summary>Touch version of DesktopHandler: follows the first finger only.</summary>
    public sealed class TouchHandler : IDeviceHandler
    {
        public event UnityAction<Vector3> OnPointerDown;
        public event UnityAction<Vector3> OnPointerMove;
        public event UnityAction<Vector3> OnPointerUp;

        public void Handle()
        {
            if (Input.touchCount == 0)
                return;

            var touch = Input.GetTouch(0);
            // The touch's 2D position becomes a Vector3 with a z of 0.
            Vector3 position = touch.position;
            // Stationary touches raise no event.
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    OnPointerDown?.Invoke(position);
                    break;
                case TouchPhase.Moved:
                    OnPointerMove?.Invoke(position);
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    OnPointerUp?.Invoke(position);
                    break;
            }
        }
    }
}
