/*
 * Links the player's game-server account with friends and credits friend rewards. When progress
 * loads, or on the first online status after that, it posts a connect request and keeps the
 * returned friend list. ConnectFriends starts a chain of callbacks: get the server's friend list,
 * load platform friends, post the platform IDs the server lacks, get the list again, then either
 * claim rewards for new IDs or refresh the friendly currency, and finally report to the stored
 * callback. It also shares or copies the invite link, builds MD5 hex strings and resolves friend
 * names.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.Network.DTOs;
using UnityEngine;

public class InviteController : IGameUnit
{
    public List<ConnectFriendResponse.FriendInfo> friends = new List<ConnectFriendResponse.FriendInfo>();

    /// <summary>
    /// Held for the whole ConnectFriends chain. A second ConnectFriends call replaces it, so only
    /// the latest caller is notified.
    /// </summary>
    private Action<bool, ConnectFriendResponse> _callbackFriendConnected;

    /// <summary>
    /// Count from the last TryGetFriendies call. It is credited only when the server answers with
    /// an empty newIds list.
    /// </summary>
    private int friendiesToAccept;

    private Action m_displayFriendsCallback;

    /// <summary>
    /// Set by a successful connect response and cleared on ProgressLoaded, so repeated online
    /// events do not send repeated connect requests.
    /// </summary>
    private bool _tryConnectFriends;

    public void TryConnectFriend()
    {
        GameServer.Instance.Invite.PostConnectRequest(ConnectFriendCallback);
    }

    public void RemoveAllFriendsConnections()
    {
        GameServer.Instance.Invite.RemoveFriendsRequest(new List<string> {GameServer.Instance.GetActualId});
    }

    public void TryGetFriendies(List<int> newIds)
    {
        friendiesToAccept = newIds.Count;
        GameServer.Instance.Invite.PostGetFriendiesRequest(newIds, OnTryGetFriendies);
    }

    void OnTryGetFriendies(ConnectFriendResponse connectFriendResponse)
    {
        Debug.Log(connectFriendResponse);
        if (connectFriendResponse == null)
            return;

        // An empty list means the server accepted every ID, so the stored count is credited. For
        // example, 3 IDs sent and an empty reply add 3.
        if (connectFriendResponse.newIds.Count == 0)
        {
            MonoSingleton<GameController>.Instance.CurrencyGetter.FindForFriendly().AddFrendies(friendiesToAccept);
        }
        else
        {
            Debug.LogError("something went wrong, list should be empty");
        }
    }

    public void ConnectFriends(Action<bool, ConnectFriendResponse> callbackFriendConnected)
    {
        _callbackFriendConnected = callbackFriendConnected;

        GameServer.Instance.Invite.RequestFriendsList(OnGetFriends);
    }

    public void OnGetFriends(ConnectFriendResponse x)
    {
        if (x == null)
        {
            if (_callbackFriendConnected != null)
                _callbackFriendConnected(false, null);

            return;
        }

        Debug.Log($"<color=blue> {x}</color>");
        ConnectFBFriends(x);
    }

    public void ConnectFBFriends(ConnectFriendResponse connectFriendResponse, Action callback = null)
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.LoadFriends(fbFriends =>
        {
            if (fbFriends == null)
            {
                DisplayFriendsAndUpdateFriendies();
                return;
            }

            // Platform friends {a, b, c} and server fbids {b} give {a, c}. Except also drops
            // duplicate IDs.
            List<string> ids = fbFriends.Select(x => x.FriendId)
                .Except(connectFriendResponse.friends.Select(x => x.fbid)).ToList();

            if (ids.Count > 0)
            {
                // The chain continues in OnConnectFacebookFriends, which refreshes the list.
                GameServer.Instance.Invite.PostConnectByFacebookID(ids, OnConnectFacebookFriends);
                return;
            }
            else
            {
                DisplayFriendsAndUpdateFriendies();
            }
        });
    }

    public void OnConnectFacebookFriends(ConnectFriendResponse response)
    {
        if (response != null)
            Debug.LogFormat("new ids : {0}", string.Join(", ", response.newIds.Select(newID => newID.ToString()).ToArray()));
        // The list is fetched again even when the post failed and response is null.
        DisplayFriendsAndUpdateFriendies();
    }

    private void DisplayFriendsAndUpdateFriendies()
    {
        GameServer.Instance.Invite.RequestFriendsList(OnDisplayFriendsAndUpdateFriendies);
    }

    private void OnDisplayFriendsAndUpdateFriendies(ConnectFriendResponse response)
    {
        if (response == null)
        {
            if (_callbackFriendConnected != null)
                _callbackFriendConnected(false, null);

            return;
        }

        // New IDs are claimed through the server before they are credited. The callback below
        // still fires right away with true, before that claim returns.
        if(response.newIds.Count>0)
            TryGetFriendies(response.newIds);
        else MonoSingleton<GameController>.Instance.CurrencyGetter.FindForFriendly().UpdateFriendies();

        if (_callbackFriendConnected != null)
            _callbackFriendConnected(true, response);
    }

    public void OnGameStart()
    {
    }

    public void OnGameReset()
    {
    }

    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
        switch (args.eventType)
        {
            case GameEventType.ProgressLoaded:
                _tryConnectFriends = false;
                TryConnectFriend();
                break;

            case GameEventType.ConnectionStatusChanged:
                ConnectionStatusChangedGameEventArgs eventArgs = args as ConnectionStatusChangedGameEventArgs;
                if (eventArgs.isOnline && !_tryConnectFriends)
                {
                    TryConnectFriend();
                }
                break;
        }
    }


    public void ShareLink()
    {
        // If sharing is unavailable, the method returns with no share and no analytics event.
        if (!MonoSingleton<SocialController>.Instance.IsShareAvailable(SocialShareType.InviteFriends))
        {
            return;
        }

        MonoSingleton<SocialController>.Instance.ShareNative(SocialShareType.InviteFriends, string.Empty);

        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.ClickedInviteButton);
    }

    public void OnCopyLinkButtonClicked()
    {
        CopyInviteReferenceToClipboard();

        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.ClickedReferalButton);
    }

    public void CopyInviteReferenceToClipboard()
    {
        UniClipboard.SetText(GetInviteReference());
    }


    void ConnectFriendCallback(ConnectFriendResponse response)
    {
        if (response == null)
        {
            return;
        }

        _tryConnectFriends = true;

        friends = response.friends;

        ProgressData progress = MonoSingleton<GameController>.Instance.GetProgress();
        // Tracking happens only while the progress flag is unset, and the first new ID is reported
        // as the sender. The flag is set even when there are no new IDs, so later responses skip
        // tracking.
        if (!progress.InvitingFriendConnected)
        {
            if (response.newIds != null && response.newIds.Count > 0 && !progress.InvitingFriendConnected)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackInvitationFriends(new InvitationFriendsParams
                {
                    invitationSendBy = null,
                    referalId = null,
                    userIdInvitationSender = response.newIds[0].ToString()
                });
            }

            progress.InvitingFriendConnected = true;
        }
    }

    string GetInviteReference()
    {
        SocialSettings socialSettings = ResourceManager.GetSocialSettings();
        var socialNativeShareParams =
            socialSettings.GetNativeShareParams(SocialShareType.InviteFriends, string.Empty);
        return socialNativeShareParams.GetURI();
    }

    /// <summary>
    /// Encodes the text as UTF-8, hashes the 16 bytes, and writes each byte as two lowercase hex
    /// digits, so byte 0x0A becomes "0a". The result is 32 characters.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] bytes = encoding.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

	public static Dictionary<string, FacebookSocialPlatform.FBFriend> GetFacebookFriendsById()
	{
		Dictionary<string, FacebookSocialPlatform.FBFriend> facebookFriendsByID =
			new Dictionary<string, FacebookSocialPlatform.FBFriend>();
		List<FacebookSocialPlatform.FBFriend> facebookFriends = MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFriends();
		foreach (FacebookSocialPlatform.FBFriend fbFriend in facebookFriends)
		{
			// Add throws if two friends share a FriendId.
			facebookFriendsByID.Add(fbFriend.FriendId, fbFriend);
		}

		return facebookFriendsByID;
	}

    /// <summary>
    /// Callers that resolve many names can pass one prebuilt dictionary so it is not rebuilt on
    /// every call.
    /// </summary>
    public static string GetFriendName(ConnectFriendResponse.FriendInfo friendInfo, out bool isFBFriend, Dictionary<string, FacebookSocialPlatform.FBFriend> facebookFriendsByID = null)
    {
		if (facebookFriendsByID == null)
		{
			facebookFriendsByID = GetFacebookFriendsById();
		}
	
        // A friend with id 42 and no name becomes "Player 42". A platform name found through fbid
        // replaces either form and sets isFBFriend.
        string playerName = !string.IsNullOrEmpty(friendInfo.name)
				            ? friendInfo.name
				            : $"Player {friendInfo.id}";
        isFBFriend = false;
        
        if (friendInfo.fbid != null && facebookFriendsByID.ContainsKey(friendInfo.fbid))
        {
            playerName = facebookFriendsByID[friendInfo.fbid].FriendName;
            isFBFriend = true;
        }

        return playerName;
    }
}
