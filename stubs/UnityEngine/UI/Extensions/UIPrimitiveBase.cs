// Stand-in for Unity UI Extensions (not the library): UnityEngine.UI.Extensions.UIPrimitiveBase - a graphic holding its sprite.
namespace UnityEngine.UI.Extensions
{
    public class UIPrimitiveBase : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }
}
