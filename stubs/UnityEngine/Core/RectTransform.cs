// Stand-in for Unity (not the engine): UnityEngine.RectTransform - anchors, pivot, size and the rect they give inside the parent's rect (values only, no layout).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private float _z;

        public Vector2 anchoredPosition { get; set; }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        private Rect ParentRect => _parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        // The anchor point the pivot is placed from, in the parent's local space.
        private Vector2 AnchorReference
        {
            get
            {
                Rect r = ParentRect;
                return new Vector2(r.x + r.width * Lerp(anchorMin.x, anchorMax.x, pivot.x), r.y + r.height * Lerp(anchorMin.y, anchorMax.y, pivot.y));
            }
        }

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public override Vector3 localPosition
        {
            get
            {
                Vector2 a = AnchorReference;
                return new Vector3(a.x + anchoredPosition.x, a.y + anchoredPosition.y, _z);
            }
            set
            {
                Vector2 a = AnchorReference;
                anchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
                _z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Rect r = ParentRect;
                float w = sizeDelta.x + r.width * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + r.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * pivot;
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += offset * (Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += offset * pivot;
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            // A null array, or one with fewer than four elements, throws here, while Unity logs an
            // error and returns without touching the array.
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (!(other is RectTransform o))
            {
                localPosition = other.localPosition;
                return;
            }
            anchoredPosition = o.anchoredPosition;
            _z = o._z;
            anchorMin = o.anchorMin;
            anchorMax = o.anchorMax;
            pivot = o.pivot;
            sizeDelta = o.sizeDelta;
        }
    }
}
