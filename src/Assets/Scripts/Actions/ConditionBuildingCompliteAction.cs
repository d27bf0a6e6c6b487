/*
 * Condition that holds only while the named building exists and is in the customizable state,
 * recomputed on every Update call. ReadXml takes the building name from a "buildingname" child
 * element, logs any other element, and returns false only when reading throws.
 */
using System;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Actions
{
	public class ConditionBuildingCompliteAction: ScConditionBase
	{
		public string BuildingName;

		public ConditionBuildingCompliteAction() : base() { }

		public override void Update()
		{
			var building = GameController.Instance.Locations.GetBuildingByName(BuildingName);
			// An unknown building name gives false rather than an error.
			base._state = building != null && building.IsCustomizable();
		}

		public override bool ReadXml(XmlReader subtree)
		{
			base.ReadXml(subtree);
			var propertyName = string.Empty;
			var propertyValue = string.Empty;

			try
			{
				subtree.MoveToContent();
				while (subtree.Read())
				{
					if (subtree.NodeType != XmlNodeType.Element)
						continue;

					propertyName = subtree.Name;
					subtree.Read();
					propertyValue = subtree.Value;
					switch (propertyName)
					{
						case "buildingname":
							BuildingName = propertyValue;
							break;
						default:
							Debug.LogFormat("Unknown parameter: {0} : {1}", propertyName, propertyValue);
							continue;
					}
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError(e.Message);
			}
			return false;
		}
	}
}
