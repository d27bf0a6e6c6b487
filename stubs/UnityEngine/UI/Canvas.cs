// Stand-in for Unity (not the engine): Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster - hold their settings; the raycaster hit-tests graphic rects.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private float m_ScaleFactor = 1f;

        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private float m_ScaleFactor = 1f;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private float m_MatchWidthOrHeight;

        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }

        // Sets the canvas scale each frame as Unity does for the constant-pixel and screen-size modes.
        private void Update()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            // ConstantPhysicalSize also takes the fixed scale factor in this stub, whereas Unity
            // derives that mode's scale from Screen.dpi and the chosen physical unit.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize)
            {
                canvas.scaleFactor = m_ScaleFactor;
                return;
            }
            float logWidth = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2);
            float logHeight = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2);
            canvas.scaleFactor = Mathf.Pow(2, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        // Adds the active raycast-target graphics under the canvas whose rect holds the pointer, topmost first.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = GetComponent<Canvas>();
            var camera = canvas != null ? canvas.worldCamera : null;
            var graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                var graphic = graphics[i];
                if (!graphic.raycastTarget || !graphic.IsActive() || graphic.rectTransform == null) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, camera)) continue;
                // Only gameObject is filled here, whereas Unity's GraphicRaycaster also sets each
                // result's module, depth, distance and sorting fields and orders hits by depth
                // rather than by child order.
                resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_PreferredWidth = -1;

        public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
    }
}
