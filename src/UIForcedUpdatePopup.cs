/*
 * Opens the app's store page in a new tab when the download button is clicked.
 */
using UnityEngine;

public class UIForcedUpdatePopup : UISimplePopupWindow
{
    public void OnDownloadButtonClick()
    {
        AppUtils.OpenLinkInNewTab("https://play.google.com/store/apps/details?id=com.dorbero.resorthotel");
    }
}
