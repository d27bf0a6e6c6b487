// Stand-in for Unity's UnityEngine.TextMesh (not the engine): holds the text shown; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value; }
    }
}
