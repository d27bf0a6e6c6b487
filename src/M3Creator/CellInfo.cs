/*
 * Shows one editable row, either for one attribute of an IAddAttribute owner or for the birth flag
 * of a Cell. It picks a toggle, a plus/minus integer control or a free text field from the
 * attribute's value type. SetData binds the row to an owner and an attribute index, and
 * SetCellData binds it to a cell instead. Edits flow back through the owner's
 * OnAttributeValueChanged or through Cell.SetCellBirth, so the owner keeps the value and the row
 * only mirrors it.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class CellInfo : MonoBehaviour
    {
        [SerializeField] private InputField _inp;
        [SerializeField] private InputField _textInt;
        [SerializeField] private Button _minusB;
        [SerializeField] private Button _plusB;
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Text _infoText;
        [SerializeField] private GameObject _intSet;

        private IAddAttribute _sub;
        private Cell _cell;
        /// <summary>
        /// -1 means no attribute is bound; every change handler checks this together with _sub
        /// before writing back.
        /// </summary>
        private int _subAttributeIndex = -1;

        /// <summary>
        /// Unbinding here makes later widget events skip the attribute write-back, because the
        /// handlers test _sub and the index first.
        /// </summary>
        private void OnDisable()
        {
            _sub = null;
            _subAttributeIndex = -1;
        }

        public void SetData(IAddAttribute sub, int attributeIndex)
        {
            _sub = sub;
            _subAttributeIndex = attributeIndex;
            var attribute = _sub.GetAttributeByIndex(_subAttributeIndex);
            switch (attribute.valueType)
            {
                case AttributeValueType.Bool:
                {
                    _inp.gameObject.SetActive(false);
                    _toggle.gameObject.SetActive(true);
                    _intSet.gameObject.SetActive(false);
                    // The listener is attached before isOn is assigned, so the initial assignment
                    // can fire OnBoolInputChanged and write the same value back to the owner.
                    _toggle.onValueChanged.AddListener(OnBoolInputChanged);
                    // attValue must parse as a bool ("true" or "false" in any case); any other
                    // text throws here.
                    _toggle.isOn = bool.Parse(attribute.attValue);
                    break;
                }
                case AttributeValueType.Int:
                {
                    _inp.gameObject.SetActive(false);
                    _toggle.gameObject.SetActive(false);
                    _intSet.gameObject.SetActive(true);
                    _minusB.onClick.AddListener(() => { OnIntInputChanged(false); });
                    _plusB.onClick.AddListener(() => { OnIntInputChanged(true); });
                    _textInt.onValueChanged.AddListener(OnStringInputChanged);
                    _textInt.contentType = InputField.ContentType.IntegerNumber;
                    // Typed text goes to the owner as raw text through OnStringInputChanged, while
                    // the plus and minus buttons go through OnIntInputChanged.
                    _textInt.text = attribute.attValue;
                    break;
                }
                case AttributeValueType.String:
                {
                    _inp.gameObject.SetActive(true);
                    _toggle.gameObject.SetActive(false);
                    _intSet.gameObject.SetActive(false);
                    _inp.onValueChanged.AddListener(OnStringInputChanged);
                    _inp.contentType = InputField.ContentType.Standard;
                    _inp.text = attribute.attValue;
                    break;
                }
            }

            _infoText.text = attribute.attName;

            // This only blocks interaction; the chosen control still shows the value.
            if (!attribute.isEditable)
            {
                _toggle.interactable = false;
                _inp.interactable = false;
                _minusB.interactable = false;
                _plusB.interactable = false;
                _textInt.interactable = false;
            }
        }

        /// <summary>
        /// The birth-flag row reuses the toggle layout with a fixed label and writes through the
        /// Cell rather than through an attribute owner.
        /// </summary>
        public void SetCellData(Cell cell)
        {
            _cell = cell;

            _inp.gameObject.SetActive(false);
            _toggle.gameObject.SetActive(true);
            _intSet.gameObject.SetActive(false);
            _infoText.text = "isBirth";
            _toggle.onValueChanged.AddListener(OnBoolInputChanged);
            _toggle.isOn = _cell.isCellBirth;
        }

        private void OnStringInputChanged(string value)
        {
            if (_sub != null && _subAttributeIndex > -1)
            {
                _sub.OnAttributeValueChanged(_subAttributeIndex, value);
            }
        }

        private void OnIntInputChanged(bool plus)
        {
            if (_sub != null && _subAttributeIndex > -1)
            {
                var xmlAtt = _sub.GetAttributeByIndex(_subAttributeIndex);
                // The step starts from the value the owner holds, not from the field text; for
                // example, a stored "3" with plus becomes "4". Parse throws if the stored value is
                // not an integer.
                int val = System.Int32.Parse(xmlAtt.attValue);

                val += plus ? 1 : -1;

                _sub.OnAttributeValueChanged(_subAttributeIndex, val.ToString());

                // Re-reads the owner's stored value instead of showing val, so the field displays
                // whatever the owner kept.
                _textInt.text = _sub.GetAttributeByIndex(_subAttributeIndex).attValue;
            }
        }

        private void OnBoolInputChanged(bool value)
        {
            if (_sub != null && _subAttributeIndex > -1)
            {
                // Stored in lowercase as "true" or "false", the same form that bool.Parse in
                // SetData reads back.
                _sub.OnAttributeValueChanged(_subAttributeIndex, value.ToString().ToLower());
            }

            // This branch is separate from the attribute branch, so the birth-flag row from
            // SetCellData, which has no _sub, still writes to its cell.
            if (_cell != null)
            {
                _cell.SetCellBirth(value);
            }
        }
    }
}
