/*
 * Serializable pairing of a name with a window, set up in the inspector.
 */
using System;

[Serializable]
public class UIThematicWindowVariant
{
	public string      name;
	public UIBaseWindow window;
}
