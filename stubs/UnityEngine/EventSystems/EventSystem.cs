// Stand-in for Unity (not the engine): UnityEngine.EventSystems.EventSystem and UIBehaviour.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        public int pixelDragThreshold = 10;

        static EventSystem() => EngineLoop.OnReset += () => _systems.Clear();

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
        }

        private void OnEnable() { if (!_systems.Contains(this)) _systems.Add(this); }

        private void OnDisable() => _systems.Remove(this);

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        // The mouse (-1) or the touch with that finger id is over a raycast target of an enabled GraphicRaycaster.
        public bool IsPointerOverGameObject(int pointerId)
        {
            // Each call raycasts the pointer's current position afresh, while Unity answers from
            // its input module's last processed pointer event.
            Vector2? position = null;
            if (pointerId < 0)
            {
                position = Input.mousePosition;
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).fingerId == pointerId) position = Input.GetTouch(i).position;
                }
            }
            if (position == null) return false;
            var data = new PointerEventData(this) { position = position.Value };
            var hits = new List<RaycastResult>();
            foreach (var raycaster in FindObjectsOfType<GraphicRaycaster>())
            {
                if (raycaster.IsActive()) raycaster.Raycast(data, hits);
            }
            return hits.Count > 0;
        }
    }
}
