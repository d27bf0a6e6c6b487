/*
 * Wraps the static FB calls of the Facebook SDK. A sign-in runs from LoginToFbWithInternetChecking
 * through TryLoginToFB to OnLoginResult. The pending callback and reward type wait in fields until
 * the result comes and are then cleared. Graph requests answer asynchronously, and GetData pulls
 * their "data" list. So NamePlayer, the friends and the inviter stay empty or stale until those
 * replies arrive. The friends list is cached and handed out by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// The player's Facebook side: sign-in (optionally rewarded with coins), the player's name and
/// friends, the inviter, and the requests that invite friends and ask for or send lives.
/// </summary>
public class FacebookSocialPlatform
{
    /// <summary>
    /// Decides whether a successful sign-in pays the login coins.
    /// </summary>
    public enum FbLoginRewardedType
    {
        None,
        RewardedCoins
    }

    public class FBFriend
    {
        public string FriendId;
        public string FriendName;
    }

    /// <summary>
    /// These are requested on every sign-in. LoadFriends needs user_friends, and CheckPermissions
    /// checks for it.
    /// </summary>
    private static readonly string[] ReadPermissions = { "public_profile", "user_friends" };

    /// <summary>
    /// GetFriends returns this same list, so callers see later reloads and the Clear done on
    /// logout.
    /// </summary>
    private readonly List<FBFriend> _friends = new List<FBFriend>();
    /// <summary>
    /// This field and the reward type belong to one pending sign-in. A second call before the
    /// result overwrites both, and the first callback is never called.
    /// </summary>
    private Action<bool> _loginCallback;
    private FbLoginRewardedType _loginRewardedType;
    private string _inviterId;

    public event Action<bool> OnFbLogin;
    public event Action OnFbLogout;

    public bool canFrendiesFueCheckWindows = true;

    public string NamePlayer { get; private set; }

    public void InitFbSdk(Action callback)
    {
        // When the SDK is already initialized, the callback runs at once instead of later.
        if (FB.IsInitialized)
        {
            EventHelper.SafeCall(callback);
            return;
        }

        FB.Init(() =>
        {
            FB.ActivateApp();
            EventHelper.SafeCall(callback);
        });
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// Without a connection the callback hears false at once (and the no-connection popup shows).
    /// </summary>
    public void LoginToFbWithInternetChecking(FbLoginRewardedType rewardedType = FbLoginRewardedType.None, Action<bool> callback = null)
    {
        if (!MonoSingleton<ConnectionController>.Instance.HasInetConnection(true))
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        _loginRewardedType = rewardedType;
        _loginCallback = callback;
        // Calling TryLoginToFB on its own uses whatever reward type and callback are stored. After
        // a finished sign-in those are None and null.
        TryLoginToFB();
    }

    public void TryLoginToFB()
    {
        FB.LogInWithReadPermissions(ReadPermissions, OnLoginResult);
    }

    public void ClearInternalFbCallBack()
    {
        // Only the pending callback is dropped. OnFbLogin listeners still hear the result.
        _loginCallback = null;
    }

    public void FacebookLogout()
    {
        FB.LogOut();
        // The friends and the name are cleared, but the inviter id is kept.
        _friends.Clear();
        NamePlayer = null;
        EventHelper.SafeCall(OnFbLogout);
    }

    public void GetFbName()
    {
        FB.API("me?fields=name", HttpMethod.GET, result =>
        {
            object name;
            // NamePlayer stays as it was when the reply has an error or no name.
            if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null && result.ResultDictionary.TryGetValue("name", out name))
            {
                NamePlayer = name as string;
            }
        });
    }

    /// <summary>
    /// The callback gets the friends, or null when they could not be loaded (signed out, error).
    /// </summary>
    public void LoadFriends(Action<List<FBFriend>> callback = null)
    {
        if (!IsLoggedIn())
        {
            EventHelper.SafeCall(callback, null);
            return;
        }

        // This asks for up to 5000 friends in one reply, and no further pages are read.
        FB.API("me/friends?fields=id,name&limit=5000", HttpMethod.GET, result =>
        {
            List<Dictionary<string, object>> data = GetData(result);
            if (data == null)
            {
                EventHelper.SafeCall(callback, null);
                return;
            }

            // The list is cleared only after a good reply, so a failed reload keeps the old
            // friends.
            _friends.Clear();
            // An id or name that is not a string is stored as null.
            _friends.AddRange(data.Select(x => new FBFriend { FriendId = x["id"] as string, FriendName = x["name"] as string }));
            EventHelper.SafeCall(callback, _friends);
        });
    }

    public List<FBFriend> GetFriends()
    {
        return _friends;
    }

    public int GetFriendsAmount()
    {
        return _friends.Count;
    }

    /// <summary>
    /// True when the player granted the friends list.
    /// </summary>
    public void CheckPermissions(Action<bool> callback)
    {
        FB.API("me/permissions", HttpMethod.GET, result =>
        {
            List<Dictionary<string, object>> data = GetData(result);
            // This is true only for an entry whose permission is user_friends and whose status is
            // "granted". A declined or missing entry gives false.
            bool granted = data != null && data.Any(x => "user_friends".Equals(x["permission"]) && "granted".Equals(x["status"]));
            EventHelper.SafeCall(callback, granted);
        });
    }

    /// <summary>
    /// Keeps who sent the player's first app request, the friend who invited them.
    /// </summary>
    public void FBCheckInvitee()
    {
        if (!IsLoggedIn())
            return;

        FB.API("me/apprequests?fields=from", HttpMethod.GET, result =>
        {
            List<Dictionary<string, object>> data = GetData(result);
            // The first request that has a "from" object names the inviter. With none, the id
            // stays as it was.
            var from = data?.Select(x => x.ContainsKey("from") ? x["from"] as IDictionary<string, object> : null).FirstOrDefault(x => x != null);
            if (from != null)
            {
                _inviterId = from["id"] as string;
            }
        });
    }

    public string GetFBInviterId()
    {
        return _inviterId;
    }

    /// <summary>
    /// Signs in first when needed, then sends the invite request to friends the player picks.
    /// </summary>
    public void TryOpenInviteFriends(InvitationType type)
    {
        if (!IsLoggedIn())
        {
            // After a successful sign-in this calls itself again, now signed in. A failed sign-in
            // ends here without the invite.
            LoginToFbWithInternetChecking(FbLoginRewardedType.None, success =>
            {
                if (success)
                {
                    TryOpenInviteFriends(type);
                }
            });
            return;
        }

        // The name of the invitation type goes with the request as its data.
        FB.AppRequest(Language.Get("InviteFriends.Message", "Facebook"), data: type.ToString(), title: Language.Get("InviteFriends.Title", "Facebook"));
    }

    public void TryOpenSendLifes()
    {
        // This opens the same dialog as TryOpenAskLives; the third argument is false to send lives
        // and true to ask for them.
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("AskSendLifesDialog", null, false);
    }

    public void TryOpenAskLives()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("AskSendLifesDialog", null, true);
    }

    public void FacebookAskLives(List<string> friendIds, Action<bool> callback)
    {
        SendLivesRequest(friendIds, "LivesInbox.AskMessage", "ask_life", callback);
    }

    public void FacebookSendLives(List<string> friendIds, Action<bool> callback)
    {
        SendLivesRequest(friendIds, "LivesInbox.SendMessage", "send_life", callback);
    }

    private void SendLivesRequest(List<string> friendIds, string messageKey, string data, Action<bool> callback)
    {
        FB.AppRequest(Language.Get(messageKey, "Facebook"), friendIds, data: data, callback: result =>
        {
            // Success means the request was neither cancelled nor failed with an error.
            EventHelper.SafeCall(callback, !result.Cancelled && string.IsNullOrEmpty(result.Error));
        });
    }

    /// <summary>
    /// A rewarded sign-in gives the login coins; then the friends and name load and everyone
    /// listening hears the result.
    /// </summary>
    private void OnLoginResult(ILoginResult result)
    {
        // The SDK must also report the player signed in, not just return a clean result.
        bool success = FB.IsLoggedIn && !result.Cancelled && string.IsNullOrEmpty(result.Error);

        if (success)
        {
            if (_loginRewardedType == FbLoginRewardedType.RewardedCoins)
            {
                // The coins are granted before the friends and name start loading.
                new CoinsReward(ResourceManager.GetGameSettings().facebook_login_reward_coins).ReceiveReward();
            }

            LoadFriends();
            GetFbName();
        }

        // The state is reset and the callback taken before any callback runs. That way, a callback
        // that starts a new sign-in does not have its own state cleared.
        _loginRewardedType = FbLoginRewardedType.None;
        var callback = _loginCallback;
        _loginCallback = null;
        EventHelper.SafeCall(callback, success);
        // Listeners hear every result, failures included.
        EventHelper.SafeCall(OnFbLogin, success);
    }

    private static List<Dictionary<string, object>> GetData(IGraphResult result)
    {
        object data;
        // This gives null for an error, a missing dictionary or a missing "data" key.
        if (!string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null || !result.ResultDictionary.TryGetValue("data", out data))
            return null;

        var list = data as List<object>;
        // Entries that are not dictionaries are dropped.
        return list == null ? null : list.OfType<Dictionary<string, object>>().ToList();
    }
}
