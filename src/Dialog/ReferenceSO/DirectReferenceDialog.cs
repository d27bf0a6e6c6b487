/*
 * Dialog reference that points directly at a prefab assigned in the inspector and returns it
 * unchanged.
 */
#region Using
using UnityEngine;
#endregion

namespace Dialog.ReferenceSO
{
    [CreateAssetMenu(menuName = Constants.CREATE_ASSET_MENU + "DirectReferenceWindow")]
    public class DirectReferenceDialog : ReferenceDialog
    {
        public BaseDialog asset;
        public override BaseDialog GetSource()
        {
            return asset;
        }
    }
}
