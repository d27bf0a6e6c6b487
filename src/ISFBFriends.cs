/*
 * Loads friends and invitable friends as FBFriend lists through callbacks, and returns either list
 * or one friend from it by id.
 */
using System;
using System.Collections.Generic;

public interface ISFBFriends
{
    void LoadFriends(Action<List<FacebookSocialPlatform.FBFriend>> callback);
    void LoadInvitableFriends(Action<List<FacebookSocialPlatform.FBFriend>> callback);

    List<FacebookSocialPlatform.FBFriend> GetFriends();
    FacebookSocialPlatform.FBFriend GetFriendById(string id);
    List<FacebookSocialPlatform.FBFriend> GetInvitableFriends();
    FacebookSocialPlatform.FBFriend GetInvitableFriendById(string id);
}
