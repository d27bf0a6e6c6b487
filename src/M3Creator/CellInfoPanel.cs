/*
 * Builds the cell inspector: for a given Cell it places a floating panel beside the cell and fills
 * a grid with one CellInfo row per editable value. SetData must come before Open, because Open
 * reads the stored cell. Rows are created in a fixed order: the birth flag, each substrate's
 * attributes, the chip's attributes, the chip's abilities, then the cell's own abilities. Close
 * destroys every child of the grid and hides the panel, so the next Open starts empty.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

namespace M3Creator
{
    public class CellInfoPanel : MonoBehaviour
    {
        [SerializeField] private RectTransform _gridRoot;
        [SerializeField] private CellInfo _infoPrefab;
        [SerializeField] private RectTransform _movePanel;
        /// <summary>
        /// Every row created by LoadInfo, in creation order; Close empties it.
        /// </summary>
        [HideInInspector] public List<CellInfo> cells = new List<CellInfo>();

        private Cell _cell;

        public void SetData(Cell cell)
        {
            _cell = cell;
            SetPanelPos();
        }

        private void SetPanelPos()
        {
            // The bool cast uses Unity's object check, so a destroyed cell counts as absent.
            if ((bool) _cell)
            {
                var rect = _cell.GetComponent<RectTransform>();
                // A cell right of its parent's origin gets the panel on its left, and any other
                // cell gets it on its right, which keeps the panel toward the middle.
                int direction = (rect.localPosition.x > 0 ? -1 : 1);
                
                // First centres the panel horizontally on the cell in world space, then shifts it
                // by half of both widths so that, with centred pivots, the edges meet; for
                // example, a cell 100 wide and a panel 300 wide give a shift of 200 local units.
                _movePanel.position = new Vector3(rect.position.x, _movePanel.position.y, _movePanel.position.z);
                _movePanel.localPosition +=
                    new Vector3((rect.sizeDelta.x / 2f + _movePanel.sizeDelta.x / 2f) * direction, 0, 0);
            }
        }

        public void Open()
        {
            gameObject.SetActive(true);
            LoadInfo();
        }

        /// <summary>
        /// Rows are only appended here; removing them is left to Close.
        /// </summary>
        private void LoadInfo()
        {
            if ((bool) _cell)
            {
                //базовая инфа о клетке
                CellInfo cellData = Instantiate(_infoPrefab);
                var tr1 = cellData.transform;
                tr1.SetParent(_gridRoot);
                // SetParent keeps the world transform, which changes local scale, so the scale is
                // reset to one.
                tr1.localScale = Vector3.one;
                cellData.SetCellData(_cell);
                cells.Add(cellData);
                foreach (var sub in _cell.substrates)
                {
                    for (int i = 0; i < sub.attributes.Length; i++)
                    {
                        CellInfo info = Instantiate(_infoPrefab);
                        var tr = info.transform;
                        tr.SetParent(_gridRoot);
                        tr.localScale = Vector3.one;
                        info.SetData(sub, i);
                        cells.Add(info);
                    }
                }

                var chip = _cell.GetChip();

                if ((bool) chip)
                {
                    for (int i = 0; i < chip.attributes.Length; i++)
                    {
                        CellInfo info = Instantiate(_infoPrefab);
                        var tr = info.transform;
                        tr.SetParent(_gridRoot);
                        tr.localScale = Vector3.one;
                        info.SetData(chip, i);
                        cells.Add(info);
                    }

                    // The chip's own abilities follow its attributes, one row per attribute of
                    // each ability.
                    foreach (var abi in _cell.GetChip().abilities.Values)
                    {
                        for (int i = 0; i < abi.attributes.Length; i++)
                        {
                            CellInfo info = Instantiate(_infoPrefab);
                            var tr = info.transform;
                            tr.SetParent(_gridRoot);
                            tr.localScale = Vector3.one;
                            info.SetData(abi, i);
                            cells.Add(info);
                        }
                    }
                }

                foreach (var abi in _cell.abilities.Values)
                {
                    for (int i = 0; i < abi.attributes.Length; i++)
                    {
                        CellInfo info = Instantiate(_infoPrefab);
                        var tr = info.transform;
                        tr.SetParent(_gridRoot);
                        tr.localScale = Vector3.one;
                        info.SetData(abi, i);
                        cells.Add(info);
                    }
                }
            }
        }

        public void Close()
        {
            // Destroy takes effect at the end of the frame, so the children stay enumerable during
            // this loop.
            foreach (Transform t in _gridRoot)
            {
                Destroy(t.gameObject);
            }

            cells.Clear();

            gameObject.SetActive(false);
        }
    }
}
