/*
 * Shows one umbrella chip image, chosen from a single image list by a type (attribute 0, 1..2) and
 * a colour (attribute 1, 0..6). All images are hidden first and the chosen one is shown again.
 * Export rewrites one colour value, as noted below.
 */
using System.Xml.Linq;
using UnityEngine;

namespace M3Creator {
	class UmbrellaChip : BaseChip {
		public override void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute) {
			if (string.IsNullOrEmpty(attribute.attName)) {
				return;
			}

			// On export colour 6 is written as 10.
			if ("umbC".Equals(attribute.attName)) {
				var tryNumber = int.Parse(attribute.attValue);
				if (tryNumber == 6) {
					attribute.attValue = "10";
				}
			}

			clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
		}

		public override void OnAttributeValueChanged(int attIndex, string value) {
			base.OnAttributeValueChanged(attIndex, value);

			// Both stored values are parsed up front so the edited one can be combined with the
			// other; int.Parse throws if either is not an integer.
			int tryType = int.Parse(attributes[0].attValue);
			int tryCol = int.Parse(attributes[1].attValue);
			
			// Images are hidden before the index checks, so an edit to any other index, or text
			// that does not parse, leaves them all hidden.
			for (int i = 0; i < artRoot.imgs.Length; i++) {
				artRoot.imgs[i].gameObject.SetActive(false);
			}
			if (attIndex == 0) {
				if(int.TryParse(value, out tryType)) {
					tryType = Mathf.Clamp(tryType, 1, 2);
					attributes[attIndex].attValue = tryType.ToString();
					// Type 1 images come first and type 2 images start at index 7; e.g. type 2
					// with colour 3 shows image 10.
					int imgIndex = tryType <= 1 ? tryCol : 7 + tryCol;
					artRoot.imgs[imgIndex].gameObject.SetActive(true);
				}
			}
			
			if (attIndex == 1) {
				if(int.TryParse(value, out tryCol)) {
					tryCol = Mathf.Clamp(tryCol, 0, 6);
					attributes[attIndex].attValue = tryCol.ToString();
					int imgIndex = tryType <= 1 ? tryCol : 7 + tryCol;
					artRoot.imgs[imgIndex].gameObject.SetActive(true);
					return;
				}
			}
		}
	}
}
