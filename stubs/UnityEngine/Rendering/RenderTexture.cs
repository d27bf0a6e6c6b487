// Stand-in for Unity's UnityEngine.RenderTexture (not the engine): a render target's size; nothing is rendered into it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        static RenderTexture() => EngineLoop.OnReset += () => active = null;

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }
}
