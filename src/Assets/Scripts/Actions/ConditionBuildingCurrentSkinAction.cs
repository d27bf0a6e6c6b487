/*
 * Condition that holds only while the named building exists and its current skin name equals
 * BuildingCurrentSkin, recomputed on every Update. ReadXml fills both names from "buildingname"
 * and "buildingcurrentskin" child elements, logs unknown ones, and returns false only when the
 * reader throws.
 */
using System;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Actions
{
	public class ConditionBuildingCurrentSkinAction : ScConditionBase
	{
		public string BuildingName;
		public string BuildingCurrentSkin;

		public ConditionBuildingCurrentSkinAction() : base() { }

		public override void Update()
		{
			var building = GameController.Instance.Locations.GetBuildingByName(BuildingName);
			if (building == null)
			{
				_state = false;
				return;
			}
			// This is plain string equality, so a building whose skin was never set has a null
			// CurrentSkin and matches only a null BuildingCurrentSkin.
			_state = building.CurrentSkin == BuildingCurrentSkin;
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
						case "buildingcurrentskin":
							BuildingCurrentSkin = propertyValue;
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
