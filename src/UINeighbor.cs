/*
 * Shows one neighbor entry when its Neighbor data is set: the name, a Facebook or normal frame,
 * and an avatar. The avatar is either a Facebook picture loaded asynchronously or a sprite from
 * the profile avatar table. A heart animation plays after that neighbor's delay, and clicking goes
 * to the game window's hearts button.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Network;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UINeighbor : UIObject<Neighbor>
{
    public TMPro.TMP_Text NameText;
    public Image iconImage;
    public Image frameNormal;
    public Image frameFB;
    public Animation heartAnimation;
    protected override void OnOriginSet()
    {
        NameText.text = Origin.NeighborName;
        SetFrame(Origin.isFBfriend);

        int avatarId = 0;
        // A null AvatarId leaves 0, while a non-numeric one makes int.Parse throw.
        if (Origin.AvatarId != null)
            avatarId = int.Parse(Origin.AvatarId);

        // An avatar id of -1 with a Facebook id loads the 128-pixel Facebook picture and assigns
        // it when the load completes.
        if (Origin.FbId != null && avatarId == -1)
        {
            InvokeHelper.Invoke(NetworkUtilities.LoadFBAvatar(128, Origin.FbId, (sprite) => {
                iconImage.sprite = sprite;
            }));
        }
        else
        {
            // Any other id is clamped into the avatar table. With 10 images, 99 uses index 9, and
            // -1 without a Facebook id uses 0.
            avatarId = Mathf.Clamp(avatarId, 0, ResourceManager.GetProfileSettings().AvatarImages.Length - 1);
            iconImage.sprite = ResourceManager.GetProfileSettings().AvatarImages[avatarId].assetBundleSprite.GetSource();
        }

        // Invoke finds the method by name, so renaming PlayHeartAnimation also needs this string
        // changed.
        Invoke("PlayHeartAnimation", Origin.animationDelay);
    }

    public void PlayHeartAnimation()
    {
        heartAnimation.Play();
    }
    [ContextMenu("SetFacebookFrame")]
    public void SetFacebookFrame()
    {
        SetFrame(true);
    }

    [ContextMenu("SetNormalFrame")]
    public void SetNormalFrame()
    {
        SetFrame(false);
    }

    private void SetFrame(bool isFB)
    {
        frameFB.gameObject.SetActive(isFB);
        frameNormal.gameObject.SetActive(!isFB);
    }

    public void OnButtonClick()
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OnHeartsButtonClick();
    }
}

/// <summary>
/// Plain data for one list entry, built by InvitationDialog from server friend info or from test
/// data.
/// </summary>
[Serializable]
public class Neighbor
{
    public string NeighborName;
    public string FbId;
    public int Id;
    public bool isFBfriend;
    public string AvatarId;
    public float animationDelay;
}
