// Stand-in for Unity (not the engine): UnityEngine.UI.ScrollRect - moves its content for a normalized position as Unity does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;

        public RectTransform content { get => m_Content; set => m_Content = value; }

        private RectTransform viewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        // Content bounds in the view's space; the content is a child of the view.
        private float ContentMin => m_Content.localPosition.x + m_Content.rect.xMin * m_Content.localScale.x;
        private float ContentWidth => m_Content.rect.width * m_Content.localScale.x;

        public float horizontalNormalizedPosition
        {
            get
            {
                float hidden = ContentWidth - viewRect.rect.width;
                if (hidden <= 0 || Mathf.Approximately(hidden, 0)) return viewRect.rect.xMin > ContentMin ? 1 : 0;
                return (viewRect.rect.xMin - ContentMin) / hidden;
            }
            set
            {
                float delta = viewRect.rect.xMin - value * (ContentWidth - viewRect.rect.width) - ContentMin;
                if (Mathf.Abs(delta) <= 0.01f) return;
                var position = m_Content.anchoredPosition;
                m_Content.anchoredPosition = new Vector2(position.x + delta, position.y);
            }
        }
    }
}
