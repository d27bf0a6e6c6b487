/*
 * Runs the level editor grid. It builds a field of Cell objects at startup, tracks the selected
 * cell and the tile last chosen in the selection panel, and routes clicks to tile placement, the
 * cell info panel or cell disabling. Awake publishes the instance as the static Instance for other
 * editor scripts. Once a tile is chosen, each later cell click adds it to that cell until
 * ClearSelection resets the choice. Update turns a held right mouse button into a long press that
 * calls ProcessRightClick while no panel is open.
 */
using System.Linq;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class M3CreatorController : MonoBehaviour
    {
        /// <summary>
        /// Cell objects are named "Cell_x_y", for example "Cell_2_5".
        /// </summary>
        private const string CELL = "Cell_";
        private const string BOTTOM_LINE = "_";

        [SerializeField] private float _longPressTime = 0.5f;

        [SerializeField] private int _fieldSizeX;
        [SerializeField] private int _fieldSizeY;

        [SerializeField] private SelectionPanel chosePanel;
        [SerializeField] private CellInfoPanel _infoPanel;
        [SerializeField] private GoalPanel _goalsPanel;
        [SerializeField] private Cell _cellPrefab;
        [SerializeField] private RectTransform _canvasRect;

        public Button closeB;
        private Cell[,] _slots;
        private Cell _currentSelected;

        private BaseTile _bTileOrigin;

        private float _pressedTime;

        /// <summary>
        /// Spacing in local units between neighbouring cells.
        /// </summary>
        private int _uiCoef = 100;

        /// <summary>
        /// Position of cell (0,0), so cell (x,y) sits at (-500 + 100x, -400 + 100y); for example,
        /// (3,2) is at (-200,-200).
        /// </summary>
        private int _pivotFixX = -500;
        private int _pivotFixY = -400;

        private bool _canOpenTileParams = true;
        public static M3CreatorController Instance { get; private set; }

        private M3CreatorController()
        {
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            PrepareField();
        }

        private void Update()
        {
            if (!IsSomePanelOpened())
            {

                if (Input.GetMouseButtonDown(1))
                {
                    // Records when the press started; the long press fires once the hold lasts
                    // longer than _longPressTime.
                    _pressedTime = Time.time;
                } 
                if (Input.GetMouseButton(1) && Time.time - _pressedTime > _longPressTime)
                {
                    _canOpenTileParams = false;
                    ProcessRightClick();
                    // Moving the start one second ahead makes a further trigger need 1 s plus
                    // _longPressTime more holding, 1.5 s with the default, instead of firing every
                    // frame.
                    _pressedTime = Time.time + 1;
                }
            }
        }

        private void PrepareField()
        {
            // Slots are indexed [x, y], sized from the serialized field dimensions.
            _slots = new Cell[_fieldSizeX, _fieldSizeY];
            for (int i = 0; i < _fieldSizeX; i++)
            {
                for (int j = 0; j < _fieldSizeY; j++)
                {
                    _slots[i, j] = GetNewCell(i, j);
                    _slots[i, j].Initialize();
                }
            }
        }

        internal Cell[,] GetField()
        {
            return _slots;
        }

        private Cell GetNewCell(int x, int y)
        {
            Cell newCell = Instantiate(_cellPrefab);
            newCell.name = CELL + x + "_" + y;

            RectTransform rTrans = newCell.GetComponent<RectTransform>();
            // SetParent keeps the world transform, so local scale is reset afterwards.
            rTrans.SetParent(this.transform);
            rTrans.localPosition = new Vector3(_pivotFixX + x * _uiCoef, _pivotFixY + y * _uiCoef, 0f);
            rTrans.localScale = Vector3.one;
            return newCell;
        }

        public Cell GetSelectedCell()
        {
            return _currentSelected;
        }

        public void SelectCell(Cell cell)
        {
            // Deselecting the previous cell keeps at most one cell shown as selected.
            if (_currentSelected != null)
            {
                _currentSelected.Select(false);
            }

            _currentSelected = cell;
            _currentSelected.Select(true);
        }

        public void OnCellPointerClick(Cell cell)
        {
            SelectCell(cell);

            // With no tile chosen the click only selects the cell; with one chosen, that tile is
            // added to the newly selected cell.
            if (_bTileOrigin == null)
            {
                    if (cell.GetChip() || cell.abilities.Count > 0 || cell.substrates.Count > 0)
                    {
                        return;
                    }
            }
            else
            {
                TryAddTileToCell(_bTileOrigin);
            }
        }

        /// <summary>
        /// Remembers the tile by kind and adds it to the selected cell if there is one. The checks
        /// run ability, chip, then substrate, so a tile of none of these kinds is ignored and the
        /// previous choice is kept.
        /// </summary>
        public void TryAddTileToCell(BaseTile bTile)
        {
            if (bTile is BaseAbility)
            {
                _bTileOrigin = (bTile as BaseAbility);
                if (_currentSelected != null)
                {
                    _currentSelected.AddNewAbilityToCell((_bTileOrigin) as BaseAbility);
                }
            }
            else if (bTile is BaseChip)
            {
                _bTileOrigin = (bTile as BaseChip);
                if (_currentSelected != null)
                {
                    _currentSelected.AddNewChipToCell((_bTileOrigin) as BaseChip);
                }
            }
            else if (bTile is BaseSubstrate)
            {
                _bTileOrigin = (bTile as BaseSubstrate);
                if (_currentSelected != null)
                {
                    _currentSelected.AddNewSubstrateToCell((_bTileOrigin) as BaseSubstrate);
                }
            }
        }

        public void ClearSelection()
        {
            _bTileOrigin = null;
            if (_currentSelected != null)
            {
                _currentSelected.Select(false);
                _currentSelected = null;
            }
        }

        public void OpenSelectionPanel()
        {
            chosePanel.Open();
        }

        public void CloseSelectionPanel()
        {
            chosePanel.Close();
        }

        public SelectionPanel GetSelectionPanel()
        {
            return chosePanel;
        }

        public void OpenInfoPanel()
        {
            _infoPanel.Open();
        }

        public void CloseInfoPanel()
        {
            _infoPanel.Close();
        }

        public CellInfoPanel GetInfoPanel()
        {
            return _infoPanel;
        }

        /// <summary>
        /// Acts as a toggle; opening the panel first clears the selected cell and the chosen tile.
        /// </summary>
        public void OpenSelectionPanelB()
        {
            if (chosePanel.gameObject.activeSelf == false)
            {
                ClearSelection();
                chosePanel.Open();
            }
            else
            {
                chosePanel.Close();
            }
        }

        public void ClearField()
        {
            for (int i = 0; i < _fieldSizeX; i++)
            {
                for (int j = 0; j < _fieldSizeY; j++)
                {
                    _slots[i, j].ClearCell();
                }
            }
        }

        /// <summary>
        /// Returns the first cell, scanning x then y, whose CheckCellForClick accepts the point, or
        /// null.
        /// </summary>
        private Cell TryGetCellByPos(Vector2 pos)
        {
            for (int i = 0; i < _fieldSizeX; i++)
            {
                for (int j = 0; j < _fieldSizeY; j++)
                {
                    if (_slots[i, j].CheckCellForClick(pos))
                    {
                        return _slots[i, j];
                    }
                }
            }

            return null;
        }

        public void ProcessLeftClick()
        {
            // A left click drops the current selection and chosen tile before looking up the
            // clicked cell.
            ClearSelection();
            _pressedTime = Time.time;

            Vector2 localpoint;
            // Converts the mouse position from screen space into the local space of _canvasRect,
            // using the canvas camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_canvasRect, Input.mousePosition,
                 _canvasRect.GetComponent<Canvas>().worldCamera, out localpoint);

            Cell c = TryGetCellByPos(localpoint);
            if (c != null)
            {
                _infoPanel.SetData(c);
                OpenInfoPanel();
            }
        }

        public void ProcessRightClick()
        {
            // While a panel is open, a right click cancels: it clears the selection and closes the
            // selection panel, while the info panel stays open.
            if (IsSomePanelOpened())
            {
                ClearSelection();
                CloseSelectionPanel();
                return;
            }

            if (_currentSelected != null)
            {
                _currentSelected.TryDisableCell();
            }
        }

        /// <summary>
        /// With onlyActive set but no goal active, this falls back to all goals; for example, three
        /// inactive goals return all three.
        /// </summary>
        public Goal[] GetGoals(bool onlyActive = false)
        {
            if (onlyActive)
            {
                var active = _goalsPanel.goals.FindAll(x => x.isActive);
                if (active != null && active.Count > 0)
                {
                    return active.ToArray();
                }
            }

            return _goalsPanel.goals.ToArray();
        }

        private bool IsSomePanelOpened()
        {
            // Only the selection panel and the info panel count as open panels here.
            return chosePanel.gameObject.activeSelf || _infoPanel.gameObject.activeSelf;
        }

        public RectTransform GetCanvasRect()
        {
            return _canvasRect;
        }

        public GoalPanel GetGoalPanel()
        {
            return _goalsPanel;
        }

        public Vector2Int GetFieldSize()
        {
            return new Vector2Int(_fieldSizeX, _fieldSizeY);
        }
    }
}
