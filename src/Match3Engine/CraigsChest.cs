using UnityEngine;

namespace Match3Engine
{
    /// <summary>A 2x2 chest: a hit next to it opens it, and it leaves a chest item that falls to be collected.</summary>
    public class CraigsChest : ObstacleChip
    {
        public void Initialize()
        {
            LockGravity = true;
        }

        public Vector3 GetChipCenter()
        {
            return transform.position + new Vector3(0.5f, 0.5f) * FieldAssistant.Instance.slotOffset;
        }

        private bool Open()
        {
            var slot = parentSlot;
            if (destroing || !slot)
                return false;
            Crush();
            FieldAssistant.Instance.GetNewChip<CraigsChestItem>("CraigsChestItem", slot);
            return true;
        }

        protected override bool DoMatchNear(int nearId)
        {
            return Open();
        }
    }
}
