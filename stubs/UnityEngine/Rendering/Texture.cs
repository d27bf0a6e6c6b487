// Stand-in for Unity's UnityEngine.Texture (not the engine): an image's size; nothing is uploaded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
