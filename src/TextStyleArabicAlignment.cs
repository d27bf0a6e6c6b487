/*
 * Sets the text's alignment to arabicAlignment when the current language is Arabic and to
 * defaultAlignment otherwise.
 */
using UnityEngine;
using TMPro;

public class TextStyleArabicAlignment : TextStyleBase
{
	[SerializeField] private TextAlignmentOptions defaultAlignment;
	[SerializeField] private TextAlignmentOptions arabicAlignment;

	public override void ApplyStyle(TMP_Text textElement)
	{
		if (LocalizationUtils.IsCurrentLanguageArabic())
        {
            textElement.alignment = arabicAlignment;
        }
        else
        {
            textElement.alignment = defaultAlignment;
        }
	}
}
