/*
 * Condition that compares a quest's completion with an expected flag. With isComplete true it
 * holds once the quest's status is Complete; with isComplete false it holds while the quest has
 * any other status. ReadXml takes the quest name from "questid" and the flag from "iscomplete".
 */
using System;
using System.Xml;
using UnityEngine;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Actions
{
	public class ConditionCompleteQuestAction : ScConditionBase
	{
		public string QuestName;
		public bool isComplete;

		public ConditionCompleteQuestAction() : base() { }

		public override void Update()
		{

			var quest = QuestSystem.Instance.GetQuestByName(QuestName);
			if (quest == null)
			{
				// An unknown quest name makes the condition false, whatever isComplete says.
				_state = false;
				return;
			}
			
			bool IsComplete = quest.Status == Quest.State.Complete;
			_state = isComplete == IsComplete;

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
						case "questid":
                            QuestName = propertyValue;
							break;
						case "iscomplete":
                            // Accepts "true" or "false" in any letter case; any other text throws,
                            // and ReadXml then logs the error and returns false.
                            isComplete = Convert.ToBoolean(propertyValue);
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
