/*
 * ScriptableObject asset holding an ordered list of ActionNode stages, hidden from the default
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StageNode", menuName = "Scriptable Objects/CharacterActions/StageNode")]
[System.Serializable]
public class StageNode : ScriptableObject
{

	[HideInInspector]
		public List<ActionNode> stages = new List<ActionNode>();

}
