/*
 * Friend row view and the model it displays. UIFriend shows a Friend's name, a Facebook or normal
 * frame and an avatar, and keeps its own Active checked state. The lives dialog reads Active to
 * decide who receives a request. Friend pairs the server's friend record with its resolved display
 * name and Facebook flag.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class UIFriend : UIObject<Friend>
{
    public Image iconImage;
    public Image frameNormal;
    public Image frameFB;

    public TMP_Text nameTextElement;

    public GameObject[] checkObjects;

    public bool Active = true;

    protected override void OnOriginSet()
    {
        Assets.Scripts.Network.DTOs.ConnectFriendResponse.FriendInfo friendInfo = Origin.FriendInfo2;
        nameTextElement.text = Origin.DisplayName;

        frameNormal.gameObject.SetActive(!Origin.IsFBFriend);
        frameFB.gameObject.SetActive(Origin.IsFBFriend);

        // aid holds an avatar index as text. A null aid keeps index 0, and a non-numeric value
        // makes int.Parse throw.
        int avatarID = 0;
        if (friendInfo.aid != null)
        {
            avatarID = int.Parse(friendInfo.aid);
        }
            
        // An aid of -1 together with a Facebook id loads a 256-pixel Facebook picture
        // asynchronously. Every other value picks a built-in avatar clamped into range: 99 with 10
        // avatars picks 9, and -1 without a Facebook id picks 0.
        if (friendInfo.fbid != null && avatarID == -1)
        {
            InvokeHelper.Invoke(NetworkUtilities.LoadFBAvatar(256, friendInfo.fbid, sprite => iconImage.sprite = sprite));
        }
        else
        {
            avatarID = Mathf.Clamp(avatarID, 0, ResourceManager.GetProfileSettings().AvatarImages.Length - 1);
            iconImage.sprite = ResourceManager.GetProfileSettings().AvatarImages[avatarID].assetBundleSprite.GetSource();
        }
    }

    public void OnButtonClick()
    {
        // Toggles this row and tells the main controller that the selection changed.
        Check(!Active);
        UIMainController.Instance.NotifySelectFriend();
    }
    public void Check(bool op)
    {
        Active = op;
        foreach (var item in checkObjects)
            item.SetActive(op);
    }
}

public class Friend
{
    /// <summary>
    /// SWITCH TO FriendInfo2
    /// </summary>
    [Obsolete]
    public FacebookSocialPlatform.FBFriend FriendInfo;

    /// <summary>
    /// The record that every shown code path reads; FriendInfo is marked obsolete.
    /// </summary>
    public ConnectFriendResponse.FriendInfo FriendInfo2;

    public string DisplayName;

    public bool IsFBFriend;
}
