// Stand-in for TextMesh Pro: TMPro text components - TMP_Text and TextMeshProUGUI hold their text and style; lines are laid out at half the font size a character.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Left = 513, Center = 514, Right = 516 }

    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1 }

    [Serializable]
    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
    }

    public class TMP_TextInfo
    {
        public TMP_LineInfo[] lineInfo;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableVertexGradient;
        [SerializeField] protected VertexGradient m_fontColorGradient;
        [SerializeField] protected TMP_ColorGradient m_fontColorGradientPreset;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        /// <summary>
        /// fontMaterial here reads and writes the shared material itself, where TextMesh Pro hands
        /// back an instance material it creates for this text.
        /// </summary>
        public virtual Material fontMaterial { get => m_sharedMaterial; set => m_sharedMaterial = value; }
        public override Material material { get => m_sharedMaterial; set => m_sharedMaterial = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public bool enableVertexGradient { get => m_enableVertexGradient; set => m_enableVertexGradient = value; }
        public VertexGradient colorGradient { get => m_fontColorGradient; set => m_fontColorGradient = value; }
        public TMP_ColorGradient colorGradientPreset { get => m_fontColorGradientPreset; set => m_fontColorGradientPreset = value; }

        public float alpha
        {
            get => color.a;
            set { var c = color; c.a = value; color = c; }
        }

        public void SetText(string sourceText) => text = sourceText;

        public TMP_TextInfo GetTextInfo(string text)
        {
            this.text = text;
            return Layout();
        }

        // Word-wraps the shown characters (tags removed) into the rect's width; a rect without width does not wrap.
        private TMP_TextInfo Layout()
        {
            // Every angle-bracket span is dropped here, whether or not it is a tag TextMesh Pro
            // knows, while TextMesh Pro leaves unknown tags visible as text.
            string shown = Regex.Replace(m_text, "<[^>]*>", "");
            float maxWidth = rectTransform != null && rectTransform.rect.width > 0 ? rectTransform.rect.width : float.PositiveInfinity;
            float advance = m_fontSize * 0.5f;
            var lines = new List<TMP_LineInfo>();
            int start = 0, lastSpace = -1;
            for (int i = 0; i < shown.Length; i++)
            {
                if (shown[i] == '\n')
                {
                    lines.Add(new TMP_LineInfo { characterCount = i + 1 - start });
                    start = i + 1;
                }
                else if (shown[i] == ' ')
                {
                    lastSpace = i;
                }
                else if (i > start && (i + 1 - start) * advance > maxWidth)
                {
                    int end = lastSpace >= start ? lastSpace + 1 : i;
                    lines.Add(new TMP_LineInfo { characterCount = end - start });
                    start = end;
                }
            }
            lines.Add(new TMP_LineInfo { characterCount = shown.Length - start });
            return new TMP_TextInfo { lineInfo = lines.ToArray() };
        }
    }

    /// <summary>
    /// Adds nothing here, where TextMesh Pro's class builds and draws the text mesh on a canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
