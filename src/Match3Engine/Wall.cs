/*
 * A wall registers itself with the field cache while it exists and turns its art to face its side.
 */
using UnityEngine;

namespace Match3Engine
{
    /// <summary>A wall on one side of a slot: chips neither fall nor swap through it.</summary>
    public class Wall : MonoBehaviour
    {
        public Transform art;
        [HideInInspector] public Slot slot;
        [HideInInspector] public Side side;

        private void Awake()
        {
            FieldAssistant.Instance.CacheItem(this);
        }

        private void OnDestroy()
        {
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.RemoveCachedItem(this);
        }

        public void Initialize(Side wallSide)
        {
            side = wallSide;
            // Top gives 0 degrees about z, Left 90, Bottom 180, and any other side 270.
            var angle = wallSide == Side.Top ? 0f : wallSide == Side.Left ? 90f : wallSide == Side.Bottom ? 180f : 270f;
            if (art)
                art.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
