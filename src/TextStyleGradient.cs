/*
 * Enables or disables the vertex gradient; when it is enabled, an assigned preset wins over the
 * serialized gradient colors.
 */
using UnityEngine;
using TMPro;

public class TextStyleGradient : TextStyleBase
{
	[SerializeField] private bool _value;
	[SerializeField] private TMP_ColorGradient _gradientPreset;
	[SerializeField] private VertexGradient _gradientColors;


	public override void ApplyStyle(TMP_Text textElement)
	{
		textElement.enableVertexGradient = _value;
		// Disabling leaves any earlier preset or colors on the text.
		if (_value)
		{
			if (_gradientPreset)
			{
				textElement.colorGradientPreset = _gradientPreset;
			}
			else
			{
				textElement.colorGradient = _gradientColors;
			}
		}
	}
}
