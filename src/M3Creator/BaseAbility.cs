/*
 * Holds an ability's level, capped at maxLevel, and mirrors it both into the text of the first
 * attribute and into how many images are visible. The level changes through TryAddLevel, SetLevel
 * or an edit to attribute 0. SetSprite must follow each change so the images match the level.
 */
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
    public class BaseAbility : BaseTile, IAddAttribute {
        public int maxLevel = 1;

        public int level = 1;

        public void TryAddLevel() {
            SetLevel(level + 1);
            SetSprite();
        }

        public void SetSprite() {
            Image[] imgs = artRoot.imgs;
            for (int index = 0; index < imgs.Length; index++) {
                // Image i is shown while level > i; e.g. level 2 with three images shows indices 0
                // and 1 and hides 2.
                imgs[index].gameObject.SetActive(level > index);
            }
        }

        public void SetLevel(int lev) {
            level = lev;
            // Only the upper bound is clamped here, so zero and negative levels pass through;
            // CellRoot.SubstractAbility relies on this to detect that an ability has run out.
            if (lev > maxLevel) level = maxLevel;
            if (attributes != null && attributes.Length > 0) {
                // Attribute 0 is overwritten only when it already holds an integer, so a first
                // attribute with non-numeric text is left as it is.
                if (int.TryParse(attributes[0].attValue, out int tryLev)) {
                    attributes[0].attValue = level.ToString();
                }
            }
        }

        public int GetId() {
            return id;
        }

        public virtual void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute) {
            if (string.IsNullOrEmpty(attribute.attName)) {
                return;
            }

            clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
        }

        public virtual void OnAttributeValueChanged(int attIndex, string value) {
            int tryVar = 0;

            // Non-numeric or non-positive input for attribute 0, and every other index, falls
            // through and is stored as raw text without touching the level.
            if (attIndex == 0 && int.TryParse(value, out tryVar) && tryVar > 0) {
                level = Mathf.Clamp(tryVar, 1, maxLevel);
                attributes[attIndex].attValue = level.ToString();
                SetLevel(tryVar);
                SetSprite();
                return;
            }

            attributes[attIndex].attValue = value;
        }

        public virtual XmlAddAttribute GetAttributeByIndex(int attIndex) {
            // Instead of throwing, an index past the end returns a fresh default attribute.
            if (attributes == null || attributes.Length < 1 || attIndex >= attributes.Length) {
                return new XmlAddAttribute();
            }

            return attributes[attIndex];
        }
    }
}
