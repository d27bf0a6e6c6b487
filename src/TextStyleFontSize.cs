/*
 * Sets the text's font size to the serialized whole-number size.
 */
using UnityEngine;
using TMPro;

public class TextStyleFontSize : TextStyleBase
{
	public int fontSize;

	public override void ApplyStyle(TMPro.TMP_Text textElement)
	{
		textElement.fontSize = fontSize;
	}
}
