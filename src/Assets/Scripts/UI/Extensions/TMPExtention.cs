/*
 * Shortens a TMP text that wraps past its first line so that it fits on that line and ends in
 * dots.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Extensions
{
    public static class TMPExtention
    {
        public static void WrapWithTrailingDots(this TMP_Text textMeshProUgui, int numDots = 3)
        {
            var lines = textMeshProUgui.GetTextInfo(textMeshProUgui.text).lineInfo;

            if (lines.Length > 1)
                if (lines[1].characterCount > 0)
                    textMeshProUgui.text = textMeshProUgui.text.Substring(0, lines[0].characterCount - numDots) + (new string('.', numDots));
        }
    }
}
