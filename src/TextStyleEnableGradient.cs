using UnityEngine;

public class TextStyleEnableGradient : TextStyleBase
{
	[SerializeField] private bool _value;

	public override void ApplyStyle(TMPro.TMP_Text textElement)
    {
        // Only toggles the gradient and leaves its colours unchanged.
        textElement.enableVertexGradient = _value;
    }
}
