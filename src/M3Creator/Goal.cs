/*
 * Holds one level goal: its element name, whether it is active, and an attribute array that
 * GoalInfo rows edit in place. A toggle switches the goal on or off and shows or hides the child
 * GoalInfo rows to match. PressTog sets the toggle from code and rebinds each child row to the
 * attribute at its own index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class Goal : MonoBehaviour
    {
        public string elementName;
        public bool isActive;
        public XmlAddAttribute[] attributes;
        public Text elemName;
        [SerializeField] private Toggle tog;

        private void Start()
        {
            var infos = GetComponentsInChildren<GoalInfo>(true);
            foreach (var i in infos)
            {
                i.gameObject.SetActive(isActive);
            }

            // Activation is wired only when a toggle is assigned; without one, rows keep the
            // visibility set above.
            if (tog)
            {
                tog.isOn = isActive;
                tog.onValueChanged.AddListener(OnStatusChanged);
            }
        }

        public void SetValueToAtt(string attName, string attValue)
        {
            // Every attribute with a matching name is updated, not only the first; an unknown name
            // changes nothing.
            for (int i = 0; i < attributes.Length; i++)
            {
                if (attributes[i].attName == attName)
                {
                    attributes[i].attValue = attValue;
                }
            }
        }

        public void PressTog(bool status)
        {
            // Setting isOn fires OnStatusChanged when the value differs, which updates isActive
            // and row visibility.
            tog.isOn = status;
            var goalInfos = GetComponentsInChildren<GoalInfo>(true);
            for (int i = 0; i < goalInfos.Length; i++)
            {
                // Child row i is bound to attribute i, so the rows must be in the same order as
                // the attributes.
                goalInfos[i].SetData(this, i);
            }
        }

        private void OnStatusChanged(bool value)
        {
            isActive = value;
            var infos = GetComponentsInChildren<GoalInfo>(true);
            foreach (var i in infos)
            {
                i.gameObject.SetActive(isActive);
            }
        }
    }
}
