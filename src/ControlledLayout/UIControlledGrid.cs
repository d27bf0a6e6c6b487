using UnityEngine;

namespace ControlledLayout
{
    /// <summary>
    /// Lays its registered children out row by row, columns to a row, in fixed cells.
    /// </summary>
    public class UIControlledGrid : UIControlledLayout
    {
        public int columns = 1;
        public Vector2 cellSize;

        public override void CalculateLayout()
        {
            rectChildren.RemoveAll(x => x == null);

            int index = 0;
            foreach (RectTransform child in rectChildren)
            {
                if (!child.gameObject.activeSelf)
                    continue;

                int column = index % Mathf.Max(1, columns);
                int row = index / Mathf.Max(1, columns);
                child.anchoredPosition = new Vector2(column * (cellSize.x + spacing), -row * (cellSize.y + spacing));
                index++;
            }
        }
    }
}
