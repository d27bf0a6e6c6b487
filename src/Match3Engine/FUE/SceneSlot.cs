using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// A board slot as a tutorial step sees it: its touch collider and where it is in the world
    /// and on the tutorial overlay.
    /// </summary>
    public class SceneSlot
    {
        public SceneSlot(Slot slot)
        {
            Slot = slot;
        }

        public Slot Slot { get; private set; }

        public Collider2D Collider
        {
            get { return Slot.GetComponent<Collider2D>(); }
        }

        public Vector3 SlotWorldPosition
        {
            get { return Slot.transform.position; }
        }

        /// <summary>
        /// The slot's point on the overlay: through the field camera to the screen, then back
        /// through the UI camera.
        /// </summary>
        public Vector3 SlotPosition
        {
            get
            {
                Vector3 screenPoint = FieldCamera.WorldToScreenPoint(Slot.transform.position);
                Camera uiCamera = UIMainController.Instance.GetUICamera();
                return uiCamera != null ? uiCamera.ScreenToWorldPoint(screenPoint) : screenPoint;
            }
        }

        /// <summary>
        /// The overlay point flattened onto the overlay plane (z 0).
        /// </summary>
        public Vector3 SlotPositionUI
        {
            get
            {
                Vector3 position = SlotPosition;
                return new Vector3(position.x, position.y, 0f);
            }
        }
    }
}
