using UnityEngine;

namespace Match3Engine
{
    /// <summary>One piece handed to LevelLogic.Collect: its goal id, where it flies from and its look.</summary>
    public class CollectItemData
    {
        public int id;
        public string mechSettingsName;
        public string onCollectSound;
        public Transform item;
        public Vector3 bornPos;
        public bool simple;
    }
}
