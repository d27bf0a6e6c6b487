// Stand-in for TextMesh Pro: TMPro assets - TMP_FontAsset (its atlas) and TMP_ColorGradient (its four corner colours).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Texture2D atlas;
    }

    public class TMP_ColorGradient : ScriptableObject
    {
        public Color topLeft = Color.white;
        public Color topRight = Color.white;
        public Color bottomLeft = Color.white;
        public Color bottomRight = Color.white;
    }
}
