/*
 * An inbox entry for lives exchanged with a friend. Its texts are chosen by whether the entry is a
 * gift or a request. A click either accepts the gift or sends a life and closes the request,
 * through the messages manager.
 */
using System.Collections.Generic;
using Assets.Scripts.Network.DTOs;

/// <summary>
/// An inbox line for a life a friend sent (gift) or asked for (request).
/// </summary>
public class LivesInboxMessage : InboxMessage
{
    public readonly ConnectFriendResponse.FriendInfo friendInfo;

    private readonly RequestInfo.RequestType _requestType;

    public LivesInboxMessage(ConnectFriendResponse.FriendInfo friendInfo, RequestInfo.RequestType requestType)
    {
        this.friendInfo = friendInfo;
        _requestType = requestType;
    }

    public bool IsSenderFbFriend
    {
        // True when the friend has a non-empty fbid.
        get { return !string.IsNullOrEmpty(friendInfo.fbid); }
    }

    public override string GetButtonText()
    {
        // Texts come from the "Facebook" language group. Any request type other than Gift gets the
        // send wording.
        return Language.Get(_requestType == RequestInfo.RequestType.Gift ? "LivesInbox.ItemAcceptLabel" : "LivesInbox.ItemSendLabel", "Facebook");
    }

    public override string GetNameText()
    {
        // An empty or missing name falls back to the default player name from "Common".
        return string.IsNullOrEmpty(friendInfo.name) ? Language.Get("PlayerNameDefault", "Common") : friendInfo.name;
    }

    public override string GetOperationText()
    {
        return Language.Get(_requestType == RequestInfo.RequestType.Gift ? "LivesInbox.ItemGiftText" : "LivesInbox.ItemRequestText", "Facebook");
    }

    /// <summary>
    /// A gift is accepted; a request is answered with a life and closed.
    /// </summary>
    public override void OnItemClick()
    {
        // The manager takes player ids as strings, so the numeric id is converted.
        var players = new List<string> { friendInfo.id.ToString() };

        if (_requestType == RequestInfo.RequestType.Gift)
        {
            SimpleMonoSingleton<MessagesManager>.Instance.AcceptGift(players);
        }
        else
        {
            // A life is sent first, then the request is closed for the same friend.
            SimpleMonoSingleton<MessagesManager>.Instance.SendLives(new[] { friendInfo });
            SimpleMonoSingleton<MessagesManager>.Instance.CloseRequest(players);
        }
    }
}
