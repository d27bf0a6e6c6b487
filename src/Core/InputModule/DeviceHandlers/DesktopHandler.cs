/*
 * Turns left mouse button input, polled through Unity's Input class, into pointer down, move and
 * up events with screen positions; Handle must run every frame because button down and up read
 * true only in the frame they happen.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Core.InputModule.DeviceHandlers
{
	public sealed class DesktopHandler : IDeviceHandler
	{
		public event UnityAction<Vector3> OnPointerDown;

		public event UnityAction<Vector3> OnPointerMove;

		public event UnityAction<Vector3> OnPointerUp;

		private Vector3 _lastPointerPosition;

		private const int _handledMouseButtonNumber = 0;

		public DesktopHandler()
		{
			_lastPointerPosition = Vector3.zero;
		}

		public void Handle()
		{
			if (Input.GetMouseButtonDown(_handledMouseButtonNumber))
			{
				_lastPointerPosition = Input.mousePosition;
				if (this.OnPointerDown != null)
				{
					this.OnPointerDown(_lastPointerPosition);
				}
			}
			// A move fires only while the button is held and the position differs from the last
			// reported one, so a still mouse sends no move events.
			if (Input.GetMouseButton(_handledMouseButtonNumber) && (_lastPointerPosition - Input.mousePosition).magnitude > 0f)
			{
				_lastPointerPosition = Input.mousePosition;
				if (this.OnPointerMove != null)
				{
					this.OnPointerMove(_lastPointerPosition);
				}
			}
			if (Input.GetMouseButtonUp(_handledMouseButtonNumber) && this.OnPointerUp != null)
			{
				this.OnPointerUp(Input.mousePosition);
			}
		}
	}
}
