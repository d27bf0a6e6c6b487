/*
 * Sets or clears only the Bold flag in fontStyle, leaving other flags such as Italic as they were.
 */
using TMPro;

public class TextStyleBold : TextStyleBase
{
	public bool isBold;

	public override void ApplyStyle(TMP_Text textElement)
	{
		if (isBold)
        {
            textElement.fontStyle |= FontStyles.Bold;
        }
        else
        {
            textElement.fontStyle &= ~FontStyles.Bold;
        }
	}
}
