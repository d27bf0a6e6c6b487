/*
 * Fills a lives inbox message row: the sender's name, a Facebook frame or a normal frame, and an
 * avatar. The avatar is either downloaded from Facebook or picked by id from the built-in avatar
 * list.
 */
using Assets.Scripts.Settings;
using static Assets.Scripts.Network.DTOs.ConnectFriendResponse;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UILivesInboxMessage : UIInboxMessage
{
    public TMP_Text NameTextElement;

    public Image iconImage;

    public Image frameNormal;

    public Image frameFB;

    protected override void OnOriginSet()
    {
        base.OnOriginSet();
        NameTextElement.text = Origin.GetNameText();

        // Relies on Origin being a LivesInboxMessage.
        LivesInboxMessage msg = Origin as LivesInboxMessage;
        FriendInfo friendInfo = msg.friendInfo;
        bool isFromFacebook = msg.IsSenderFbFriend;

        frameFB.gameObject.SetActive(isFromFacebook);
        frameNormal.gameObject.SetActive(!isFromFacebook);

        var fbId = friendInfo.fbid;
        int avatarId = 0;
        // A null aid leaves the id at 0; a non-numeric aid makes int.Parse throw.
        if (friendInfo.aid != null)
            avatarId = int.Parse(friendInfo.aid);

        if (fbId != null && avatarId == -1)
        {
            // Id -1 together with a Facebook id downloads a 128 px picture, and the sprite is set
            // when the download completes.
            InvokeHelper.Invoke(NetworkUtilities.LoadFBAvatar(imageSize: 128, fbId: fbId, (sprite) =>
            {
                iconImage.sprite = sprite;
            }));
        }
        else
        {
            // Other ids are clamped into the list's range. For example, 7 with five avatars gives
            // 4, and -1 without a Facebook id gives 0.
            avatarId = Mathf.Clamp(avatarId, 0, ResourceManager.GetProfileSettings().AvatarImages.Length - 1);

            iconImage.sprite = ResourceManager.GetProfileSettings().AvatarImages[avatarId].assetBundleSprite.GetSource();
        }
    }
}
