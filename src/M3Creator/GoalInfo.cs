/*
 * Edits one attribute of a Goal in place, choosing a toggle, an integer or text field, or a
 * chip-type dropdown. Awake wires the three controls once and fills the dropdown with every
 * ChipType entry, and SetData then chooses which control to show. Each change writes straight into
 * _goal.attributes[_attIndex], so SetData must run before the user edits anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class GoalInfo : MonoBehaviour
    {
        [SerializeField] private InputField _inp;
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Text _infoText;
        [SerializeField] private Dropdown _dropdown;
        private Goal _goal;
        private int _attIndex;

        void Awake()
        {
            _inp.onValueChanged.AddListener(OnInputChanged);
            _toggle.onValueChanged.AddListener(OnBoolInputChanged);
            _dropdown.onValueChanged.AddListener(OnDropDownValueChanged);
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
            var vals = Enum.GetValues(typeof(Match3Engine.ChipType));
            foreach (var v in vals)
            {
                // Option text is the name, a dash and the numeric value, for example "Name-3". The
                // handlers rely on the part after the dash being that number.
                options.Add(new Dropdown.OptionData
                {
                    text = v.ToString() + "-" + (int) v
                });
            }

            _dropdown.AddOptions(options);
        }

        public void SetData(Goal goalXmlAttribute, int attributeIndex)
        {
            _goal = goalXmlAttribute;
            _attIndex = attributeIndex;
            var att = _goal.attributes[_attIndex];

            // Hidden by default; only the integer attribute named "fruit" shows it.
            _dropdown.gameObject.SetActive(false);

            switch (att.valueType)
            {
                case AttributeValueType.Bool:
                {
                    _inp.gameObject.SetActive(false);
                    _toggle.gameObject.SetActive(true);
                    // bool.Parse throws unless attValue is "true" or "false" in some casing.
                    _toggle.isOn = bool.Parse(att.attValue);
                    break;
                }
                case AttributeValueType.Int:
                {
                    _toggle.gameObject.SetActive(false);
                    _inp.gameObject.SetActive(true);
                    _inp.contentType = InputField.ContentType.IntegerNumber;
                    _inp.text = att.attValue;
                    // The "fruit" attribute holds a ChipType number, so it is edited by name
                    // through the dropdown instead of the number field.
                    if (_goal.attributes[attributeIndex].attName == "fruit")
                    {
                        _dropdown.gameObject.SetActive(true);
                        // Matches the stored number against the text after the dash, so attValue
                        // "2" selects the option ending in "-2"; no match gives -1.
                        var index = _dropdown.options.FindIndex(x => x.text.Split('-')[1] == att.attValue);
                        _dropdown.value = index;
                        _inp.gameObject.SetActive(false);
                    }
                    break;
                }
                case AttributeValueType.String:
                {
                    _toggle.gameObject.SetActive(false);
                    _inp.gameObject.SetActive(true);
                    _inp.contentType = InputField.ContentType.Standard;
                    _inp.text = att.attValue;
                    break;
                }
            }

            _infoText.text = att.attName;
        }

        private void OnInputChanged(string value)
        {
            _goal.attributes[_attIndex].attValue = value;
        }

        private void OnBoolInputChanged(bool value)
        {
            // Stored in lowercase, matching what the Bool branch of SetData parses.
            _goal.attributes[_attIndex].attValue = value.ToString().ToLower();
        }

        private void OnDropDownValueChanged(int index)
        {
            // Only the number after the dash is stored, so the attribute keeps the ChipType's
            // numeric value and not its name.
            var elem = _dropdown.options[index].text.Split('-')[1];
            _goal.attributes[_attIndex].attValue = elem;
        }
    }
}
