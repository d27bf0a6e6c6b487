/*
 * Shows a fruit box chip's state from attribute 0, clamped to 0..7, by showing exactly one child
 * image under image 0. Export rewrites one value, as noted below.
 */
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
	class FruitBoxChip : BaseChip {
		public override void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute) {
			if (string.IsNullOrEmpty(attribute.attName)) {
				return;
			}

			if ("fruitBox".Equals(attribute.attName)) {
				var tryNumber = int.Parse(attribute.attValue);
				// On export a stored value of 7 is written as 10.
				if (tryNumber == 7) {
					attribute.attValue = "10";
				}
			}

			clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
		}

		public override void OnAttributeValueChanged(int attIndex, string value) {
			base.OnAttributeValueChanged(attIndex, value);

			int tryVar;
			// This reads the value the base call has just stored, not the value argument.
			if (attIndex == 0 && int.TryParse(attributes[attIndex].attValue, out tryVar)) {
				tryVar = Mathf.Clamp(tryVar, 0, 7);
				attributes[attIndex].attValue = tryVar.ToString();
				
				Image[] allImg = artRoot.imgs[0].GetComponentsInChildren<Image>(true);
				for (int i = 1; i < allImg.Length; i++) {
					// Element 0 is image 0 itself; element i is shown when i - 1 equals the value,
					// e.g. value 2 shows element 3 only.
					allImg[i].gameObject.SetActive(tryVar == i - 1);
				}
			}
		}
	}
}
