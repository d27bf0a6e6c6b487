// Stand-in for Unity (not the engine): UnityEngine.UI InputField and Dropdown - their values and change events as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private ContentType m_ContentType;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public string text
        {
            get => m_Text;
            set
            {
                // Only IntegerNumber is filtered in this stub, whereas Unity's setter also drops
                // characters that DecimalNumber, Alphanumeric, Name, EmailAddress or Pin fields
                // refuse.
                string input = value ?? "";
                // Integer fields keep digits and a leading minus only, as Unity's validation does.
                if (m_ContentType == ContentType.IntegerNumber)
                {
                    input = new string(input.Where((c, i) => char.IsDigit(c) || (c == '-' && i == 0)).ToArray());
                }
                if (m_Text == input) return;
                m_Text = input;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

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
                // Unity also refreshes the shown caption before raising this event; the stub has
                // no caption to refresh.
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options) => m_Options.AddRange(options);
        public void AddOptions(List<string> options) => m_Options.AddRange(options.Select(o => new OptionData(o)));
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
    }
}
