/*
 * Exposes a substrate tile's attributes for editing and XML export. Edits store the raw text at
 * the given index, and export adds one XML attribute per named entry to the supplied element.
 */
using System.Xml.Linq;
using UnityEngine;

namespace M3Creator {
    public class BaseSubstrate : BaseTile, IAddAttribute {
        public int GetId() {
            return id;
        }

        public virtual void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute) {
            // Unnamed entries are skipped, so they never reach the XML.
            if (string.IsNullOrEmpty(attribute.attName)) {
                return;
            }

            clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
        }

        public virtual void OnAttributeValueChanged(int attIndex, string value) {
            attributes[attIndex].attValue = value;
        }

        public virtual XmlAddAttribute GetAttributeByIndex(int attIndex) {
            if (attributes == null || attributes.Length < 1 || attIndex >= attributes.Length) {
                return new XmlAddAttribute();
            }

            return attributes[attIndex];
        }
    }
}
