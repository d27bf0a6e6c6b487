/*
 * Represents one editable grid cell that stacks substrates, holds at most one chip, carries
 * abilities, and keeps active and birth flags shown by overlay images. The add methods clone a
 * palette tile: they instantiate a generic prefab, attach a component of the source's concrete
 * type, take over the prefab's art root, copy the attribute array, and instantiate each source
 * image under the new art root. Right-click removal takes the layers off one step per call in a
 * fixed order. Initialize must run before CheckCellForClick, because it caches the cell's
 * rectangle edges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
    public class Cell : CellRoot {
        /// <summary>
        /// While the cell is active, this button's Image is enabled and _cellBImg is hidden;
        /// ActivateCell swaps the two.
        /// </summary>
        [SerializeField] private Button _cellB;

        public bool isCellActive = true;
        public bool isCellBirth;
        [SerializeField] private Image _cellBImg;
        [SerializeField] private Image _cellBirthImg;

        [SerializeField] private GameObject _selectedImg;

        [SerializeField] private RectTransform _substrateRoot;

        /// <summary>
        /// This is the cell's single chip, or null. Adding a different chip replaces it and carries
        /// its abilities over.
        /// </summary>
        private BaseChip _chipRoot;

        /// <summary>
        /// Index 0 holds the newest substrate, because AddNewSubstrateToCell inserts there and
        /// TryDisableCell removes from there.
        /// </summary>
        public List<BaseSubstrate> substrates = new List<BaseSubstrate>();

        private RectTransform _rectTr;

        /// <summary>
        /// These are the edges of the cell rectangle, set once by Initialize and compared strictly
        /// in CheckCellForClick.
        /// </summary>
        private int _borderXLeft;
        private int _borderXRight;
        private int _borderYBottom;
        private int _borderYTop;

        public override void Initialize() {
            _rectTr = GetComponent<RectTransform>();
            Vector3 anchorPos = this._rectTr.localPosition;

            // localPosition is treated as the centre, e.g. position (100, 50) with size 80x80
            // gives x from 60 to 140 and y from 10 to 90; the int cast truncates fractional
            // halves.
            _borderXLeft = (int) (anchorPos.x - _rectTr.sizeDelta.x / 2);
            _borderXRight = (int) (anchorPos.x + _rectTr.sizeDelta.x / 2);

            _borderYBottom = (int) (anchorPos.y - _rectTr.sizeDelta.y / 2);
            _borderYTop = (int) (anchorPos.y + _rectTr.sizeDelta.y / 2);
        }

        /// <summary>
        /// Возвращает сабстрат по Id сабстрата
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BaseSubstrate GetSubstrateById(int id) {
            // Returns null when no substrate has this id.
            return substrates.Find(x => x.id == id);
        }

        /// <summary>
        /// Добавление нового сабстрата. Если сабстарат уже существует, инкремерат его
        /// </summary>
        /// <param name="substrateOrigin"></param>
        /// <returns></returns>
        public BaseSubstrate AddNewSubstrateToCell(BaseSubstrate substrateOrigin) {
            // A duplicate id never adds a second tile. Grass has its level attribute raised by one
            // instead, and any other substrate is returned unchanged.
            BaseSubstrate findSub = substrates.Find(x => x.id == substrateOrigin.id);
            if (findSub != null) {
                if (findSub is GrassSubstrace) {
                    // e.g. grass at "1" becomes "2" and GrassSubstrace switches to its second
                    // image; from "2" it becomes "3", which that handler does not redraw.
                    if (int.TryParse((findSub as GrassSubstrace).attributes[0].attValue, out int tryVar)) {
                        (findSub as GrassSubstrace).OnAttributeValueChanged(0, (++tryVar).ToString());
                    }
                }

                return findSub;
            }

            // The generic prefab copy only supplies its art root. A component of the source's
            // concrete type is added to the same GameObject and the prefab component is destroyed,
            // so res keeps the object.
            BaseSubstrate tile = Object.Instantiate(PrefabManager.Instance.GetPrefabByType<BaseSubstrate>());

            BaseSubstrate res = tile.gameObject.AddComponent(substrateOrigin.GetType()) as BaseSubstrate;
            res.artRoot = tile.artRoot;
            Object.Destroy(tile);

            res.name = "Substrate_" + substrateOrigin.id;
            RectTransform rect = res.GetComponent<RectTransform>();
            rect.SetParent(_substrateRoot);
            rect.anchoredPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            res.id = substrateOrigin.id;
            // A new array is built so that resizing or reassigning slots on this tile does not
            // change the source's array.
            XmlAddAttribute[] attributes = new XmlAddAttribute[substrateOrigin.attributes.Length];
            for (int i = 0; i < attributes.Length; i++) {
                attributes[i] = substrateOrigin.attributes[i];
            }

            res.attributes = attributes;

            // Inserting at the front makes the newest substrate the first one TryDisableCell
            // inspects and removes.
            substrates.Insert(0, res);

            // Images
            var artRootOriginal = substrateOrigin.artRoot;
            var images = artRootOriginal.imgs;
            // The source's images are instantiated under the new art root, keeping their local
            // positions and resetting scale to one, so the cell shows the same art as the palette
            // entry.
            res.artRoot.imgs = new Image[images.Length];
            for (int i = 0; i < images.Length; i++) {
                Image iob = Object.Instantiate(images[i]);
                RectTransform irect = iob.GetComponent<RectTransform>();
                irect.SetParent(res.artRoot.GetComponent<RectTransform>());
                irect.localPosition = images[i].transform.localPosition;
                irect.localScale = Vector3.one;
                res.artRoot.imgs[i] = iob;
            }

            res.Initialize();
            // Moves the birth and inactive overlays back to the end of the sibling list after each
            // add, so new tiles are not drawn over them.
            FixCellOverlap();
            return res;
        }

        /// <summary>
        /// Добавление чипа в ячейку
        /// </summary>
        /// <param name="chipOrigin"></param>
        /// <returns></returns>
        public BaseChip AddNewChipToCell(BaseChip chipOrigin) {
            // A cell that holds abilities directly takes no chip; the method logs an error and
            // returns null.
            if (abilities.Count > 0) {
                DebugConsole.LogError("This cell contain ability. Can't add chip to this cell!");
                return null;
            }

            BaseChip lastInsertedChip = null;

            if (_chipRoot) {
                // Adding a chip with the same id again does nothing and returns null, not the
                // existing chip.
                if (_chipRoot.id == chipOrigin.id) {
                    return null;
                }

                // The old chip is kept alive until the new one exists, so its abilities can be
                // moved across before it is destroyed.
                lastInsertedChip = _chipRoot;
                _chipRoot = null;
            }

            BaseChip tile;
            // Cellphone chips use their own prefab and every other chip uses the BaseChip prefab,
            // because GetPrefabByType matches the exact type.
            if (chipOrigin is CellphoneChip) {
                tile = Object.Instantiate(PrefabManager.Instance.GetPrefabByType<CellphoneChip>());
            } else {
                tile = Object.Instantiate(PrefabManager.Instance.GetPrefabByType<BaseChip>());
            }

            BaseChip res = tile.gameObject.AddComponent(chipOrigin.GetType()) as BaseChip;
            res.artRoot = tile.artRoot;
            
            // abilitiesRoot is taken over along with artRoot, so AddAbility on the new chip
            // parents abilities under the prefab's container.
            res.abilitiesRoot = tile.abilitiesRoot;
            Object.Destroy(tile);

            res.name = "Chip_" + chipOrigin.id;
            RectTransform rect = res.GetComponent<RectTransform>();
            rect.SetParent(transform);
            // Centred anchors with a zero anchored position place the chip at the middle of the
            // cell.
            rect.anchorMax = new Vector2(.5f, .5f);
            rect.anchorMin = new Vector2(.5f, .5f);
            rect.anchoredPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            res.id = chipOrigin.id;
            XmlAddAttribute[] attributes = new XmlAddAttribute[chipOrigin.attributes.Length];
            for (int i = 0; i < attributes.Length; i++) {
                attributes[i] = chipOrigin.attributes[i];
            }

            res.attributes = attributes;

            _chipRoot = res;

            // Images
            var artRootOriginal = chipOrigin.artRoot;
            var images = artRootOriginal.imgs;
            res.artRoot.imgs = new Image[images.Length];
            for (int i = 0; i < images.Length; i++) {
                Image iob = Object.Instantiate(images[i]);
                RectTransform irect = iob.GetComponent<RectTransform>();
                irect.SetParent(res.artRoot.GetComponent<RectTransform>());
                irect.localPosition = images[i].transform.localPosition;
                irect.localScale = Vector3.one;
                res.artRoot.imgs[i] = iob;
            }

            res.Initialize();
            if (lastInsertedChip) {
                // AddAbility builds a fresh copy of each ability, including its level, before the
                // old chip's abilities are destroyed.
                foreach (BaseAbility ability in lastInsertedChip.abilities.Values) {
                    _chipRoot.AddAbility(ability);
                }
                lastInsertedChip.ClearAllAbilities();
                Object.Destroy(lastInsertedChip.gameObject);
            }

            FixCellOverlap();
            return _chipRoot;
        }

        /// <summary>
        /// Добавление ability в ячейку
        /// Ability можно добавлять и в чип и в саму клетку, ставим ability в сторону клетки
        /// </summary>
        /// <param name="abOrigin"></param>
        /// <returns></returns>
        public BaseAbility AddNewAbilityToCell(BaseAbility abOrigin) {
            BaseAbility result;
            // With a chip present the ability goes onto the chip, otherwise onto the cell itself;
            // a repeated id raises that ability's level instead of adding a tile.
            if (_chipRoot != null) {
                result = _chipRoot.AddAbility(abOrigin);
            } else {
                result = AddAbility(abOrigin);
            }

            FixCellOverlap();
            return result;
        }

        public void OnPointerClick() {
            M3CreatorController.Instance.OnCellPointerClick(this);
        }

        /// <summary>
        /// Обработчик клетки по ПКМ клику
        /// </summary>
        public void TryDisableCell() {
            // Each call removes one step, in this order: one level of a chip ability, then the
            // chip, then one level of a cell ability, then the newest substrate. Only on an empty
            // cell does the active flag flip.
            if (_chipRoot) {
                if (_chipRoot.abilities.Count > 0) {
                    // Lowers the last ability key by one level and removes that ability when it
                    // reaches zero.
                    _chipRoot.SubstractAbility();
                } else {
                    Object.Destroy(_chipRoot.gameObject);
                    _chipRoot = null;
                }

                return;
            }

            if (abilities.Count > 0) {
                SubstractAbility();
                return;
            }

            if (substrates.Count > 0) {
                // Grass at level 2 is checked on index 0, the newest substrate, which is also the
                // one removed.
                BaseSubstrate bSub = substrates[0];
                if (bSub is GrassSubstrace) {
                    if (int.TryParse((bSub as GrassSubstrace).attributes[0].attValue, out int tryVar)) {
                        if (tryVar == 2) {
                            (bSub as GrassSubstrace).OnAttributeValueChanged(0, (--tryVar).ToString());
                            return;
                        }
                    }
                }

                // Grass at any other level, and any other substrate, is destroyed at once; e.g.
                // grass at 2 drops to 1 on one click and disappears on the next.
                Object.Destroy(substrates[0].gameObject);
                substrates.RemoveAt(0);
                return;
            }

            ActivateCell(!isCellActive);
        }

        /// <summary>
        /// Обработчик активации клетки
        /// </summary>
        /// <param name="status"></param>
        public void ActivateCell(bool status = true) {
            isCellActive = status;
            // An inactive cell hides the button image and shows the _cellBImg overlay in its
            // place.
            this._cellB.GetComponent<Image>().enabled = isCellActive;
            this._cellBImg.gameObject.SetActive(!isCellActive);
        }

        /// <summary>
        /// Обработчик изменения статуса рождения клетки
        /// </summary>
        /// <param name="status"></param>
        public void SetCellBirth(bool status = true) {
            isCellBirth = status;
            this._cellBirthImg.gameObject.SetActive(isCellBirth);
        }

        /// <summary>
        /// Поправляет перекрытие элементов, события кликов
        /// </summary>
        private void FixCellOverlap() {
            // The order matters: _cellBImg ends up last, so it is drawn above the birth overlay.
            this._cellBirthImg.transform.SetAsLastSibling();
            this._cellBImg.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Проверка на пустоту клетки
        /// </summary>
        /// <returns></returns>
        public bool IsCellEmpty() {
            // The active and birth flags are ignored here, so a cell with only those set still
            // counts as empty.
            return !_chipRoot && abilities.Count <= 0 && substrates.Count <= 0;
        }

        public BaseChip GetChip() {
            return _chipRoot;
        }

        /// <summary>
        /// Выделение данной клетки
        /// </summary>
        /// <param name="status"></param>
        public void Select(bool status) {
            this._selectedImg.SetActive(status);
        }

        public bool IsSelected() {
            // Selection is read back from the highlight object, so it always matches what is
            // shown.
            return this._selectedImg.activeSelf;
        }

        /// <summary>
        /// Проверка попадания курсора в клетку
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool CheckCellForClick(Vector2 pos) {
            // The comparisons are strict, so a point exactly on an edge, such as x = 60 with a
            // left edge of 60, counts as outside. pos must be in the same space as localPosition.
            return pos.x > _borderXLeft && pos.x < _borderXRight && pos.y > _borderYBottom && pos.y < _borderYTop;
        }

        /// <summary>
        /// Очищает клетку
        /// </summary>
        public void ClearCell() {
            // The chip's abilities are destroyed before the chip itself.
            if (_chipRoot) {
                _chipRoot.ClearAllAbilities();
                Object.Destroy(_chipRoot.gameObject);
                _chipRoot = null;
            }

            ClearAllAbilities();
            if (substrates.Count > 0) {
                for (int i = 0; i < substrates.Count; i++) {
                    Object.Destroy(substrates[i].gameObject);
                }

                substrates.Clear();
            }

            // Returns the flags to their defaults: birth off and the cell active.
            SetCellBirth(false);
            ActivateCell(true);
        }
    }
}
