/*
 * Tracks the player's social inbox. It asks for and sends lives through the game server,
 * optionally going through a Facebook dialog first, and builds the incoming list from two
 * gifts_v2.list queries matched against the friends list. ReceiveMessages resets the shared lists
 * and response counter, each list callback adds entries, and OnReceiveRequstsList publishes the
 * result once both answers are in. Accepting or closing messages prunes the local list and reports
 * them to the server, and free roulette spins from saves are added to the total inbox count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Network.DTOs;
using UnityEngine.Events;

public class MessagesManager : SimpleMonoSingleton<MessagesManager>
{
    private const float RECEIVER_TIMEOUT = 5f;

    /// <summary>
    /// Raised once per ReceiveMessages round with the error flag and the combined request list.
    /// </summary>
    public UnityAction<bool, List<RequestInfo>> OnRequestsReady;

    /// <summary>
    /// Counts list responses handled since the last ReceiveMessages; publishing happens at exactly
    /// two.
    /// </summary>
    private int _responsesCount;
    /// <summary>
    /// One args object is reused for every count update instead of being allocated per call.
    /// </summary>
    private UIEventsArgs _cachedUIEventMessagesArgs = new UIEventsArgs
    {
        eventType = UIEventType.MessagesCounterUpdated
    };

    /// <summary>
    /// Created fresh by ReceiveMessages; methods that read it assume that call has run at least
    /// once.
    /// </summary>
    private List<RequestInfo> _allIncomingRequests;
    private List<InboxMessage> _livesRequests;

    public void Init()
    {
    }


    /// <summary>
    /// Set from server check data, and overwritten with the local list size whenever messages are
    /// accepted or closed.
    /// </summary>
    private int _livesRequestsCount;
    public void UpdateMessagesCount(int count)
    {
        _livesRequestsCount = count;
        UIMainController.Instance.NotifyActiveWindows(_cachedUIEventMessagesArgs);
    }

    public void StartMessagesReceiver()
    {
        ReceiveMessages();
    }

    /// <summary>
    /// Example: 3 lives messages and 2 free spins give 5.
    /// </summary>
    public int GetTotalInboxCount()
    {
        return _livesRequestsCount + GetFreeRoulettesCount();
    }

    public InboxStatus GetInboxStatus()
    {
        // Always reports RequestRequired, whatever the state.
        return InboxStatus.RequestRequired;
    }

    public void ReceiveInbox()
    {
        ReceiveMessages();
    }

    #region Lifes

    public void AskLives(IEnumerable<ConnectFriendResponse.FriendInfo> friendsToAsk, Action callBack = null)
    {
        if (!ConnectionController.Instance.HasInetConnection(true)) return;

        // friendsToAsk is enumerated several times here and in the helpers, so a lazy sequence is
        // re-evaluated each time.
        if (!friendsToAsk.Any()) return;

        // The server payload lists the internal ids of every friend, while the Facebook dialog
        // gets only the friends that have an fbid.
        var json = BuildLifesJSON(friendsToAsk, true);
        var friends = friendsToAsk.Select(x => x.fbid).Where(x => x != null).ToList();

        // With a Facebook session and at least one fbid, the server call waits for the dialog to
        // succeed, and an unsuccessful dialog sends nothing and skips callBack; otherwise the
        // server call goes out directly.
        if (SocialController.Instance.FriendsPlatform.IsLoggedIn() && friends.Any())
        {
            SocialController.Instance.FriendsPlatform.FacebookAskLives(friends, success =>
            {
                if (success)
                {
                    OnApproveAskLives(friendsToAsk, callBack, json);
                }
            });
        }
        else
        {
            OnApproveAskLives(friendsToAsk, callBack, json);
        }
    }

    private JSONObject BuildLifesJSON(IEnumerable<ConnectFriendResponse.FriendInfo> friendsToAsk, bool isAskLifes)
    {
        // Produces a "to" array of ids, plus "requests": true when asking; that flag is the only
        // difference between an ask payload and a send payload.
        var data = new JSONObject();
        var to = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var profile in friendsToAsk)
            to.Add(profile.id.ToString());
        data.AddField("to", to);

        if (isAskLifes)
            data.AddField("requests", true);

        return data;
    }

    private void OnApproveAskLives(IEnumerable<ConnectFriendResponse.FriendInfo> friendsToAsk,
        Action callBack, JSONObject json)
    {
        OnApproveLifesRequest(callBack, json);

        if (AnalyticsController.HasInstance)
            AnalyticsController.Instance.TrackRequestHearts(friendsToAsk.Count(),
                SocialController.Instance.FriendsPlatform.GetFriendsAmount());
    }

    public void SendLives(IEnumerable<ConnectFriendResponse.FriendInfo> friendsToAsk, Action callBack = null)
    {
        if (!ConnectionController.Instance.HasInetConnection(true)) return;

        if (!friendsToAsk.Any()) return;

        var json = BuildLifesJSON(friendsToAsk, false);
        var friends = friendsToAsk.Select(x => x.fbid).Where(x => x != null).ToList();

        if (SocialController.Instance.FriendsPlatform.IsLoggedIn() && friends.Any())
        {
            SocialController.Instance.FriendsPlatform.FacebookSendLives(friends, success =>
            {
                if (success)
                {
                    OnApproveSendLifes(friendsToAsk, callBack, json);
                }
            });
        }
        else
        {
            OnApproveSendLifes(friendsToAsk, callBack, json);
        }
    }

    private void OnApproveSendLifes(IEnumerable<ConnectFriendResponse.FriendInfo> friendsToAsk,
        Action callBack, JSONObject json)
    {
        OnApproveLifesRequest(callBack, json);

        if (AnalyticsController.HasInstance)
            AnalyticsController.Instance.TrackSendHearts(friendsToAsk.Count(),
                SocialController.Instance.FriendsPlatform.GetFriendsAmount());
    }

    private void OnApproveLifesRequest(Action callBack, JSONObject json)
    {
        // callBack runs right after SendFBRequest returns; no response handler is passed.
        GameServer.Instance.SendFBRequest("gifts_v2.send", json, GameServerResponseDataType.JSONClass);

        if (callBack != null)
            callBack();
    }

    public void AcceptGift(List<string> players)
    {
        ProcessIncomingMessages(players, RequestInfo.RequestType.Gift);
    }

    public void CloseRequest(List<string> players)
    {
        ProcessIncomingMessages(players, RequestInfo.RequestType.Request);
    }

    /// <summary>
    /// Removes at most one local entry per player id and type, then tells the server to accept all
    /// the given ids, including ones with no local entry; _livesRequests is left unchanged.
    /// </summary>
    private void ProcessIncomingMessages(List<string> players, RequestInfo.RequestType requestType)
    {
        foreach (var player in players)
        {
            var request = _allIncomingRequests.FirstOrDefault(o => o.Type == requestType && o.friendInfo.id.ToString() == player);
            if (request != null)
                _allIncomingRequests.Remove(request);
        }
        // The shown count becomes the number of remaining local entries, e.g. 4 entries with 1
        // accepted leaves 3.
        UpdateMessagesCount(_allIncomingRequests.Count);

        var data = new JSONObject();
        var fromArray = new JSONObject(JSONObject.Type.ARRAY);
        players.ForEach(x => fromArray.Add(x));
        data.AddField("from", fromArray);

        // The requests flag marks the request kind; gifts are accepted without it.
        if (requestType == RequestInfo.RequestType.Request)
            data.AddField("requests", true);

        GameServer.Instance.SendFBRequest("gifts_v2.accept", data, GameServerResponseDataType.JSONClass);
    }

    private void ReceiveMessages()
    {
        // Starts a new round with empty lists and the counter at zero, so results from the two
        // queries below accumulate into fresh lists.
        _allIncomingRequests = new List<RequestInfo>();
        _livesRequests = new List<InboxMessage>();
        _responsesCount = 0;

        var data = new JSONObject();
        data.AddField("requests", true);
        // The query with requests: true is handled as RequestType.Request and the one with no data
        // as RequestType.Gift; their answers can arrive in either order.
        GameServer.Instance.SendFBRequest("gifts_v2.list", data,
            GameServerResponseDataType.JSONArray, RequestSentLifesMessagesCallback);
        GameServer.Instance.SendFBRequest("gifts_v2.list", null,
            GameServerResponseDataType.JSONArray, RequestReceivedLifesMessagesCallback);
    }

    private void RequestReceivedLifesMessagesCallback(GameServerResponse x)
    {
        LifeMessageReceivedCallback(x, RequestInfo.RequestType.Gift);
    }

    private void RequestSentLifesMessagesCallback(GameServerResponse x)
    {
        LifeMessageReceivedCallback(x, RequestInfo.RequestType.Request);
    }

    private void LifeMessageReceivedCallback(GameServerResponse x, RequestInfo.RequestType requestType)
    {
        // A failed query still counts toward the two responses and is flagged as an error.
        if (x.status != GameServerResponseStatus.Ok)
        {
            OnReceiveRequstsList(x.status != GameServerResponseStatus.Ok);
            return;
        }

        GameServer.Instance.Invite.RequestFriendsList(connectFriendResponse =>
        {
            // A missing friends list still counts this response, reported as an error, so
            // OnRequestsReady and the inbox event fire for this round.
            if (connectFriendResponse == null)
            {
                UnityEngine.Debug.LogError("connectFriendResponse is null");
                OnReceiveRequstsList(true);
                return;
            }

            var friendsList = connectFriendResponse.friends;
            var messages = x.arrayData;
            var messagesCounter = new Dictionary<string, int>();
            var unknownFriendsList = new List<string>();

            // Tallies messages per sender id, e.g. senders A, A, B give A=2 and B=1, so each
            // friend yields one RequestInfo that carries its count.
            for (var i = 0; i < messages.Count; i++)
            {
                var message = messages[i];
                var user = (string)message["user"];
                if (messagesCounter.ContainsKey(user))
                {
                    messagesCounter[user] += 1;
                }
                else
                {
                    messagesCounter.Add(user, 1);
                }
            }

            var friendsDict = new Dictionary<string, ConnectFriendResponse.FriendInfo>();
            // Duplicate friend ids would make Add throw.
            foreach (var friendInfo in friendsList)
                friendsDict.Add(friendInfo.id.ToString(), friendInfo);

            foreach (var kvp in messagesCounter)
            {
                var uid = kvp.Key;
                // Senders missing from the friends list are collected and cleared on the server
                // below instead of being shown.
                if (!friendsDict.ContainsKey(uid))
                {
                    unknownFriendsList.Add(uid);
                    continue;
                }

                var friendInfo = friendsDict[uid];
                var requestInfo = new RequestInfo(friendInfo, requestType, kvp.Value);
                _allIncomingRequests.Add(requestInfo);
                var inboxMessage = new LivesInboxMessage(friendInfo, requestType);
                _livesRequests.Add(inboxMessage);
            }

            // Clearing goes through ProcessIncomingMessages, which also resets the displayed count
            // to the current local list size, possibly before the other query has answered.
            if (unknownFriendsList.Count > 0)
            {
                if (requestType == RequestInfo.RequestType.Request)
                {
                    CloseRequest(unknownFriendsList);
                }
                else
                {
                    AcceptGift(unknownFriendsList);
                }
            }

            // Status is Ok on this path, so this reports success.
            OnReceiveRequstsList(x.status != GameServerResponseStatus.Ok);
        });
    }

    private void OnReceiveRequstsList(bool error)
    {
        _responsesCount++;
        // Publishes only on the second response, passing that response's error flag, so an error
        // from the first response is not reported.
        if (_responsesCount != 2)
            return;

        if (OnRequestsReady != null)
            OnRequestsReady(error, _allIncomingRequests);

        var args = new UIEventInboxArgs
        {
            eventType = UIEventType.MessagesReceived,
            error = error,
            inbox = _livesRequests
        };
        // EventManager subscribers and active windows get the same args object, whose inbox is the
        // live _livesRequests list.
        EventManager.Instance.Call<INotify>(x => x.ReceiveUIEvents(args));
        UIMainController.Instance.NotifyActiveWindows(args);
    }

    #endregion Lifes

    #region Roulette

    public IEnumerable<InboxMessage> GetRouletteInbox()
    {
        // Yields nothing when saves are not loaded; because this is an iterator, the check runs
        // only when enumeration starts.
        if (!StorageController.HasInstance || StorageController.Instance.SavesData == null)
        {
            yield break;
        }

        var roulette = StorageController.Instance.SavesData.Roulette;
        foreach (var id in roulette.GetRouletteIds())
        {
            var freeSpins = roulette.GetFreeSpinsCount(id);
            // Roulettes without free spins are skipped, giving one message per roulette that has
            // spins.
            if (freeSpins > 0)
            {
                yield return new RouletteInboxMessage(id, freeSpins);
            }
        }
    }

    private int GetFreeRoulettesCount()
    {
        if (!StorageController.HasInstance || StorageController.Instance.SavesData == null)
        {
            return 0;
        }

        return StorageController.Instance.SavesData.Roulette.GetFreeSpinsCount();
    }
    #endregion

    public enum InboxStatus
    {
        OK,
        NoFBRiends,
        NoFBConnect,
        RequestRequired
    }
}
