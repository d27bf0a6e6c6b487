/*
 * Shows a historical photo in one of three states, chosen from its fragments. When all are locked,
 * only the lock is shown. When all are unlocked, the full sprite is loaded and the localized title
 * and description appear. In every other case only the fragments container is shown, filled with
 * the unlocked fragments.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UIHistoricalPhoto : UIObject<HistoricalPhoto>
{
    public GameObject goLock;
    public Image imageUnlocked;
    public UIPhotoFragmentsContainer fragmentsContainer;
    public TMP_Text DescriptionText;
    public TMP_Text TitleText;

    public void UpdateImage()
    {
        // Tested first, so the locked state wins if both fragment checks were true.
        if(Origin.IsAllFragmentsLocked())
        {
            goLock.SetActive(true);
            imageUnlocked.gameObject.SetActive(false);
            fragmentsContainer.elementsRoot.gameObject.SetActive(false);
            if (DescriptionText != null)
            {
                // The text's parent is hidden rather than the text itself, so everything under
                // that parent hides with it.
                DescriptionText.transform.parent.gameObject.SetActive(false);
            }
            if (TitleText != null)
            {
                TitleText.gameObject.SetActive(false);
            }
        }
        else if(Origin.IsAllFragmentsUnlocked())
        {
            goLock.SetActive(false);
            imageUnlocked.gameObject.SetActive(true);
            // The sprite path repeats the Id, as "Id/Id", under Photos in the commonresources
            // bundle.
            imageUnlocked.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "Photos", Origin.Id + "/" + Origin.Id, "png");
            fragmentsContainer.elementsRoot.gameObject.SetActive(false);
            if (DescriptionText != null)
            {
                DescriptionText.transform.parent.gameObject.SetActive(true);
                // Text keys are the Id plus ".Desc" or ".Title", looked up in the Journal table.
                DescriptionText.text = Language.Get(Origin.Id + ".Desc", "Journal");
            }
            if (TitleText != null)
            {
                TitleText.gameObject.SetActive(true);
                TitleText.text = Language.Get(Origin.Id + ".Title", "Journal");
            }
        }
        else
        {
            if (DescriptionText != null)
            {
                DescriptionText.transform.parent.gameObject.SetActive(false);
            }
            if (TitleText != null)
            {
                TitleText.gameObject.SetActive(false);
            }
            goLock.SetActive(false);
            imageUnlocked.gameObject.SetActive(false);
            fragmentsContainer.elementsRoot.gameObject.SetActive(true);
            fragmentsContainer.UpdateContainer(Origin.GetUnlockedFragments());
        }
    }
}
