using System.Collections.Generic;
using Assets.Scripts.Network.DTOs;

/// <summary>
/// The Facebook friends listed in the frendies popup, one element per friend.
/// </summary>
public class UIFrendiesContainer : UIContainer<UIFriend, Friend>
{
    protected override string GetKey(Friend origin)
    {
        return origin.FriendInfo2.fbid;
    }

    /// <summary>
    /// Replaces the list; each friend shows its Facebook name and picture.
    /// </summary>
    public void UpdateContainer(List<FacebookSocialPlatform.FBFriend> friends)
    {
        ClearAllItems();

        foreach (var friend in friends)
        {
            var info = new ConnectFriendResponse.FriendInfo { fbid = friend.FriendId, name = friend.FriendName, aid = "-1" };
            Add(new Friend { FriendInfo2 = info, DisplayName = friend.FriendName, IsFBFriend = true });
        }

        UpdateContainer();
    }

    public void ClearAllItems()
    {
        Clear();
    }
}
