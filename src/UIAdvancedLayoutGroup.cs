/*
 * Measures the active children's widths, or heights when vertical, adds the spacing between them,
 * and places them side by side centred on the anchor. Inactive children keep their positions and
 * take no space.
 */
using UnityEngine;

/// <summary>
/// Lays its active children out in a centred row (or column) with spacing, when RebuildLayout is
/// called.
/// </summary>
public class UIAdvancedLayoutGroup : MonoBehaviour
{
    [SerializeField] private bool _vertical;
    [SerializeField] private float _spacing;

    public void RebuildLayout()
    {
        float total = 0f;
        int count = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            total += Size((RectTransform)child);
            count++;
        }

        if (count == 0)
            return;

        // For example, widths 100 and 60 with spacing 10 give a total of 170, a start of -85 and
        // centres at -35 and 55.
        total += _spacing * (count - 1);
        float position = -total / 2f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            var rect = (RectTransform)child;
            float size = Size(rect);
            float center = position + size / 2f;
            // In a vertical layout the centre is negated, so the first child sits at the top; the
            // other axis keeps its current value.
            rect.anchoredPosition = _vertical ? new Vector2(rect.anchoredPosition.x, -center) : new Vector2(center, rect.anchoredPosition.y);
            position += size + _spacing;
        }
    }

    private float Size(RectTransform rect)
    {
        return _vertical ? rect.rect.height : rect.rect.width;
    }
}
