// Stand-in for Unity (not the engine): UnityEngine.RectTransform - anchors, pivot, size and the rect they give inside the parent's rect (values only, no layout).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 _anchoredPosition;
        private float _z;
        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => _anchoredPosition;
            set => _anchoredPosition = value;
        }

        public Vector2 anchorMin
        {
            get => _anchorMin;
            set => _anchorMin = value;
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => _anchorMax = value;
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => _pivot = value;
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => _sizeDelta = value;
        }

        private Rect ParentRect => _parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        // The anchor point the pivot is placed from, in the parent's local space.
        private Vector2 AnchorReference
        {
            get
            {
                Rect r = ParentRect;
                return new Vector2(r.x + r.width * Lerp(_anchorMin.x, _anchorMax.x, _pivot.x), r.y + r.height * Lerp(_anchorMin.y, _anchorMax.y, _pivot.y));
            }
        }

        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public override Vector3 localPosition
        {
            get
            {
                Vector2 a = AnchorReference;
                return new Vector3(a.x + _anchoredPosition.x, a.y + _anchoredPosition.y, _z);
            }
            set
            {
                Vector2 a = AnchorReference;
                _anchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
                _z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Rect r = ParentRect;
                float w = _sizeDelta.x + r.width * (_anchorMax.x - _anchorMin.x);
                float h = _sizeDelta.y + r.height * (_anchorMax.y - _anchorMin.y);
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get => _anchoredPosition - _sizeDelta * _pivot;
            set
            {
                Vector2 offset = value - offsetMin;
                _sizeDelta -= offset;
                _anchoredPosition += offset * (Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => _anchoredPosition + _sizeDelta * (Vector2.one - _pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                _sizeDelta += offset;
                _anchoredPosition += offset * _pivot;
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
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
            _anchoredPosition = o._anchoredPosition;
            _z = o._z;
            _anchorMin = o._anchorMin;
            _anchorMax = o._anchorMax;
            _pivot = o._pivot;
            _sizeDelta = o._sizeDelta;
        }
    }
}
