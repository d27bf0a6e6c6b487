// Stand-in for TextMesh Pro: TMPro controls - TMP_InputField and TMP_Dropdown hold their text, options and value; a new value raises the dropdown's event.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Setting text only stores it, with null kept as empty, and raises no event. The dropdown
    /// ignores a repeated value, and any value when it has no options; otherwise it clamps the
    /// value and invokes onValueChanged.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEngine.Events.UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options) => m_Options.AddRange(options);
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
    }
}
