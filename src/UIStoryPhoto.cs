/*
 * Shows a story photo. When unlocked, it loads the sprite from the StoryPhotos folder, hides the
 * lock and shows the Journal description; when locked, it hides the image and description and
 * shows the lock. It refreshes whenever its origin is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryPhoto : UIObject<StoryPhoto>
{
    public Image photoImage;
    public TMP_Text DescriptionTtextElement;
    public GameObject goLocked;

    protected override void OnOriginSet()
    {
        UpdateImage();
    }

    public void UpdateImage()
    {
        if (Origin.Unlocked)
        {
            photoImage.enabled = true;
            photoImage.sprite =
                MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "StoryPhotos", Origin.SpriteName, "png");          

            goLocked.SetActive(false);
            if (DescriptionTtextElement != null)
            {
                DescriptionTtextElement.transform.parent.gameObject.SetActive(true);
                DescriptionTtextElement.text = Language.Get(Origin.Id + ".Desc", "Journal");
            }
        }
        else
        {
            if (DescriptionTtextElement != null)
            {
                DescriptionTtextElement.transform.parent.gameObject.SetActive(false);
            }
            // The Image is disabled rather than cleared, so an earlier sprite stays assigned but
            // is not drawn.
            photoImage.enabled = false;
            goLocked.SetActive(true);
        }
    }
}
