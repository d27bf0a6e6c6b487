/*
 * Draws an immediate-mode panel on each GUI pass: a text field for a match-3 level, a Change
 * button, and a label showing whether the text parses as an integer.
 */
using UnityEngine;

public class CheatTool : MonoBehaviour
{
	private string _match3Level = string.Empty;

	private string _status = string.Empty;

	private void OnGUI()
	{
		_match3Level = GUI.TextField(new Rect(0f, 0f, 100f, 20f), _match3Level);
		GUI.Label(new Rect(0f, 60f, 500f, 20f), _status);
		if (GUI.Button(new Rect(0f, 40f, 100f, 20f), "Change"))
		{
			int result = 0;
			if (!int.TryParse(_match3Level, out result))
			{
				_status = "NOT A NUMBER !";
			}
			else
			{
				_status = "OK !";
			}
		}
	}
}
