using UnityEngine;

namespace Match3Engine
{
    /// <summary>The art of a board item: the renderers under it, the first of which shows its sprite.</summary>
    public class ArtRootComponent : MonoBehaviour
    {
        public Renderer[] GetRenders()
        {
            return GetComponentsInChildren<Renderer>(true);
        }

        public void SetFirstRenderer(Sprite sprite)
        {
            var sr = GetComponentInChildren<SpriteRenderer>(true);
            if (sr)
                sr.sprite = sprite;
        }
    }
}
