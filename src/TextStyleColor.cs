using UnityEngine;

public class TextStyleColor : TextStyleBase
{
	public Color color;

	public override void ApplyStyle(TMPro.TMP_Text textElement)
	{
		textElement.color = color;
	}
}
