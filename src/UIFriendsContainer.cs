/*
 * Friend list container. UpdateContainer clears all rows, then adds one Friend per server record,
 * keyed by its numeric id, with the display name and Facebook flag resolved through
 * InviteController. A null list leaves the container empty.
 */
using System.Collections.Generic;
using Assets.Scripts.Network.DTOs;
using UnityEngine;
using UnityEngine.UI;

public class UIFriendsContainer : UIContainerWithPool<UIFriend, Friend>
{
    protected override string GetKey(Friend origin)
    {
        return origin.FriendInfo2.id.ToString();
    }

    public void UpdateContainer(List<ConnectFriendResponse.FriendInfo> objFriends)
    {
        ClearAllItems();

        if (objFriends == null)
        {
            return;
        }

        // Fetched once and reused for every name lookup in the loop.
        var facebookFriendsById = InviteController.GetFacebookFriendsById();

        foreach (var item in objFriends)
        {
            string friendName = InviteController.GetFriendName(item, out bool isFBFriend, facebookFriendsById);
            Add(new Friend() { FriendInfo2 = item, DisplayName = friendName, IsFBFriend = isFBFriend});
        }
    }

    public void ClearAllItems()
    {
        Clear();
    }
}
