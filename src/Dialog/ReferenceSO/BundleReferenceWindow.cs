/*
 * Asset-menu dialog reference that fetches its source prefab through a serializable asset-bundle
 * component. GetSource just delegates to that wrapper.
 */
#region Using
using UnityEngine;
#endregion

namespace Dialog.ReferenceSO
{
    [CreateAssetMenu(menuName = Constants.CREATE_ASSET_MENU + "BundleReferenceDialog")]
    public class BundleReferenceDialog : ReferenceDialog
    {
        public AssetBundleWindow asset;

        public override BaseDialog GetSource()
        {
            return asset.GetSource();
        }
    }

    [System.Serializable]
    public class AssetBundleWindow : AssetBundleComponent<BaseDialog>
    {

    }
}
