/*
 * Maps avatar keys to sprites loaded through each AvatarImage's asset bundle sprite.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Settings
{
    [CreateAssetMenu(fileName = "ProfileSettings", menuName = "Scriptable Objects/Profile Settings")]
    public class ProfileSettings : ScriptableObject
    {
        public const int facebookAvatarId = -1;
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_avatarImages")]
        public AvatarImage[] AvatarImages;

        public Sprite GetSpriteByAvatarKey(int key)
        {
            // First throws InvalidOperationException when no image has the key.
            return AvatarImages.First(x => x.key == key).assetBundleSprite.GetSource(); ;
        }
    }
}
