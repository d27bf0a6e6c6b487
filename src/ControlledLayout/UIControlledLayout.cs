using System.Collections.Generic;
using UnityEngine;

namespace ControlledLayout
{
    /// <summary>
    /// Lays its registered children out in a column, each below the one before, only when asked.
    /// </summary>
    public class UIControlledLayout : MonoBehaviour
    {
        public List<RectTransform> rectChildren = new List<RectTransform>();
        public float spacing;

        public void AddChild(RectTransform child)
        {
            if (!rectChildren.Contains(child))
            {
                rectChildren.Add(child);
            }
        }

        /// <summary>
        /// Inactive or destroyed children take no place.
        /// </summary>
        public virtual void CalculateLayout()
        {
            rectChildren.RemoveAll(x => x == null);

            float y = 0f;
            foreach (RectTransform child in rectChildren)
            {
                if (!child.gameObject.activeSelf)
                    continue;

                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -y);
                y += child.rect.height + spacing;
            }
        }
    }
}
