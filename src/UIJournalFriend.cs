/*
 * Shows a journal friend's picture and name, adding a localized description only when the friend
 * is unlocked; it refreshes whenever its origin is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UIJournalFriend : UIObject<JournalFriend> {
  public Image photoImage;
  public TMP_Text NametextElement;
  public TMP_Text DescTextElement;

  protected override void OnOriginSet() {
    UpdateImage();
  }

  public void UpdateImage() {
    photoImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "JournalFriends", Origin.CurrentSpriteName, "png");
    // Locked friends show UnavailableName instead of the localized name.
    NametextElement.text = Origin.Unlocked ? Origin.LocalizedName : Origin.UnavailableName;
    // The description is hidden first and shown again only for unlocked friends, so a reused
    // element never keeps an earlier friend's text visible.
    if(DescTextElement != null) {
        DescTextElement.transform.parent.gameObject.SetActive(false);
    }

    if(Origin.Unlocked){
        if(DescTextElement != null) {
            DescTextElement.transform.parent.gameObject.SetActive(true);
            DescTextElement.text = Language.Get(Origin.Id + ".Desc", "Journal");
        }
    }
  }
}
