// Stand-in for Unity's UnityEngine.Sprite (not the engine): a region of a texture with a pivot; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>The pivot in pixels from the rect's bottom-left corner, as Unity reports it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite
        {
            texture = texture,
            rect = rect,
            pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y),
            pixelsPerUnit = pixelsPerUnit
        };
    }
}
