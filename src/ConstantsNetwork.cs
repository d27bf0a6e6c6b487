using UnityEngine;
using System.Text;

public static class ConstantsNetwork
{
    public const string ADD_API_REQUEST = "api/?op=";
    public const string BUNDLES = "bundles";
    public const string GET_SAVES = "state.load";
    public const string UPLOAD_SAVES = "state.save";
    public const string STATE_CHECK = "state.check_v2";
    public const string BUNDLES_LOAD = "bundles/";
    public const string BUNDLES_PATH = "v2-bundles/";

    public const string NEW_API_REQUEST = "v2/";

    [System.Obsolete("Use SPECIAL_OFFERS_WITH_SEGMENTS instead", true)]
    public const string SPECIAL_OFFERS = "offers";

    public const string SPECIAL_OFFERS_WITH_SEGMENTS = "offers.list";
    public const string VERSIONS = "versions";
    public const string ADVERTISING = "advertising";
    public const string EVENTS = "events";
    public const string INVITATIONS = "invitations";
    public const string PN_REWARDS = "pnrewards";
    public const string FB_NOTIFICATIONS = "notifications.enqueue";
    public const string LINK_LOGIN = "link.login";
    public const string LINK_SERVICE = "link.service";
    public const string TRACK_EVENT = "track";
    public const string TRACK_DEPOSIT = "track.deposit";
    public const string TRACK_OFFLINE = "track.offline";
    public const string GIFTS_INCOMING = "gifts_v2.list";
    public const string GIFTS_SEND = "gifts_v2.send";
    public const string GIFTS_ACCEPT = "gifts_v2.accept";

    public const string GET_TOURNAMENT = "tournament.get";
    public const string GET_LEADEARBOARD = "tournament.lb";
    public const string POST_TOURNAMENT_SCORE = "tournament.score";

    public const string FINISH_TOURNAMENT = "tournament.finish";
    public const string UPDATE_TOURNAMENTS = "tournament.update";

    public const string GET_M3TOURNAMENT = "tournament.get";
    public const string GET_M3LEADEARBOARD = "tournament.lb";
    public const string POST_M3TOURNAMENT_SCORE = "tournament.score";

    public const string GET_TOURNAMENT_LIST = "tournament.list";

    public const string IFRIENDS_CONNECT = "ifriends.connect";
    public const string IFRIENDS_CONNECT_BY_IP = "ifriends.connect_by_ip";
    public const string GET_FRIENDS_LIST = "ifriends.list";
    public const string IFRIENDS_ACCEPT = "ifriends.accept";
    public const string IFRIENDS_CONNECT_BY_FBID = "ifriends.connect_by_fbids";

    public const int AUTO_CHECKER_DEFAULT_INTERVAL = 20;

    public const int MAX_SERVER_TIME_SPAN = 40;

    public const string FACEBOOK_AUTH = "Facebook";
    public const string BEARER_AUTH = "Bearer";
    public const string SESSION_AUTH = "Session";

    public const string TIMEOUT_ERROR = "Timeout error";

    public const float CHECK_TIMEOUT_TIME = 104f;

    public const int CACHE_DOWNLOAD_RESPONCE_CODE = -200;

    public const float GS_TIMEOUT = 4f;
    public const int MIN_FRAME_COUNT = 5;

    private const string SKEY = "YOUR_SERVER_KEY";

    private static byte[] _sKeyBytes;

    public static byte[] GetServerKeyBytes()
    {
        if (_sKeyBytes == null)
        {
            _sKeyBytes = Encoding.UTF8.GetBytes(SKEY);
        }
        return _sKeyBytes;
    }

    public static string GetBaseURL()
    {
        return ResourceManager.GetGeneralSettings().GetBaseURL();
    }
    
    public static string GetBundleType()
    {
        #if UNITY_EDITOR || UNITY_STANDALONE
        return "android";
        #elif UNITY_ANDROID
        return "android";
        #elif UNITY_IOS
        return "ios";
        #else
        return "unity";
        #endif
    }

    public static string GetPlatformType()
    {
        return "android";
    }
}
