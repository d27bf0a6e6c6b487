/*
 * Substrate tile that shows its second and third attribute values as text labels on its art. It
 * leaves empty or false attributes out of the saved level XML.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class AnimalSubstrate : BaseSubstrate
    {
        public Text streamNumT;
        public Text streamLenT;

        public override void Initialize()
        {
            base.Initialize();

            // Initialize overwrites these labels with the texts under images 1 and 2, so
            // OnAttributeValueChanged depends on it having run.
            streamNumT = artRoot.imgs[1].GetComponentInChildren<Text>();
            streamLenT = artRoot.imgs[2].GetComponentInChildren<Text>();
        }

        public override void AddAttributeToXML(System.Xml.Linq.XElement clmn, XmlAddAttribute attribute)
        {
            if (string.IsNullOrEmpty(attribute.attValue)) return;

            bool boolVal;
            // A value of "0" is still written, because it does not parse as a bool; only empty
            // values and false-like text are dropped.
            if (bool.TryParse(attribute.attValue, out boolVal) && (boolVal == false)) return;
            base.AddAttributeToXML(clmn, attribute);
        }

        public override void OnAttributeValueChanged(int attIndex, string value)
        {
            base.OnAttributeValueChanged(attIndex, value);

            // Both labels refresh on every attribute change, whichever index changed.
            streamNumT.text = attributes[1].attValue;
            streamLenT.text = attributes[2].attValue;
        }
    }
}
