/*
 * Logs into the game server while racing the login against a timeout promise. OnLogin therefore
 * runs once, after whichever finishes first. OnLogin loads friends when Facebook is logged in,
 * resolves this step, and then tracks game entry if analytics exists.
 */
using Assets.Scripts.Core;
using RSG;
using UnityEngine;

public class GameServerLoginOperation : GameLoadOperation
{
    public override void Do()
    {
        var tryLogPromise = new Promise();
        var lostConnectionPromise = new Promise();

        // Race takes only the first promise to resolve, so OnLogin runs once even if both the
        // login and the timeout complete.
        Promise.Race(tryLogPromise, lostConnectionPromise).Done(OnLogin);

        
        // After Constants.LOGIN_TIMEOUT the timeout promise resolves, letting loading continue
        // without a server answer.
        InvokeHelper.Invoke(() => lostConnectionPromise.Resolve(), Constants.LOGIN_TIMEOUT);
        
        // The token is read only when Facebook reports a login; here it is used just to choose the
        // log message.
        var accessToken = !MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn()
            ? string.Empty
            : Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
        
        Debug.Log("try login " + (string.IsNullOrEmpty(accessToken) ? "without access token" : "with access token"));
        
        GameServer.Instance.TryLogin(() => tryLogPromise.Resolve());
    }

    private void OnLogin()
    {
        if(MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.LoadFriends(null);
            MonoSingleton<SocialController>.Instance.FriendsPlatform.FBCheckInvitee();
        }
        
        // Resolved before analytics tracking, so the next load steps start even when no
        // AnalyticsController instance exists.
        Resolve();

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackGameEnter();
        }
    }
}
