/*
 * Drives a cellphone chip's look from two numeric attributes: attribute 1 picks which image is
 * shown and attribute 0 sets how many of that image's children are visible. Export rewrites one
 * colour value, as noted below.
 */
using System.Xml.Linq;
using UnityEngine;

namespace M3Creator {
	class CellphoneChip : BaseChip {
		public override void AddAttributeToXML(XElement clmn, XmlAddAttribute attribute) {
			if (string.IsNullOrEmpty(attribute.attName)) {
				return;
			}

			// On export a stored colour of 6 is written as 10.
			if ("cellphoneColor".Equals(attribute.attName)) {
				var tryNumber = int.Parse(attribute.attValue);
				if (tryNumber == 6) {
					attribute.attValue = "10";
				}
			}

			clmn.Add(new XAttribute(attribute.attName, attribute.attValue));
		}

		public override void OnAttributeValueChanged(int attIndex, string value) {
			base.OnAttributeValueChanged(attIndex, value);
			
			// Both values are parsed before the edit is applied, so the attribute that was not
			// edited keeps its stored value. int.Parse throws if either one is not an integer.
			int tryVar1 = int.Parse(attributes[0].attValue);
			int tryVar2 = int.Parse(attributes[1].attValue);
			
			if (attIndex == 0) {
				if(int.TryParse(value, out tryVar1)) {
					// Attribute 0 is clamped to 1..4 and attribute 1 to 0..6.
					tryVar1 = Mathf.Clamp(tryVar1, 1, 4);
					attributes[attIndex].attValue = tryVar1.ToString();
				}
			}
			
			if (attIndex == 1) {
				if(int.TryParse(value, out tryVar2)) {
					tryVar2 = Mathf.Clamp(tryVar2, 0, 6);
					attributes[attIndex].attValue = tryVar2.ToString();
				}
			}
			
			for (int i = 0; i < artRoot.imgs.Length; i++) {
				artRoot.imgs[i].gameObject.SetActive(false);
			}
			
			artRoot.imgs[tryVar2].gameObject.SetActive(true);

			for (int i = 0; i < artRoot.imgs[tryVar2].transform.childCount; i++) {
				// Child i is shown while i <= count - 1; e.g. count 3 shows children 0, 1 and 2.
				artRoot.imgs[tryVar2].transform.GetChild(i).gameObject.SetActive(i <= tryVar1 - 1);
			}
		}
	}
}
