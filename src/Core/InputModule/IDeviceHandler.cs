using UnityEngine;
using UnityEngine.Events;

namespace Core.InputModule
{
    /// <summary>Reads one input device and reports pointer down, move and up in screen space.</summary>
    public interface IDeviceHandler
    {
        event UnityAction<Vector3> OnPointerDown;
        event UnityAction<Vector3> OnPointerMove;
        event UnityAction<Vector3> OnPointerUp;
        void Handle();
    }
}
