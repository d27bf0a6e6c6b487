/*
 * Logs into the game server again and finishes after either the login callback or a timeout,
 * whichever comes first. It resolves straight away when there are no local saves and no earlier
 * login. OnLogin refreshes friends only when the friends platform is logged in.
 */
using RSG;
using UnityEngine;

public class GameServerReloginOperation : GameLoadOperation
{
	public GameServerReloginOperation()
	{
	}

	public override void Do()
	{
		if (GlobalStorageController.Instance.LocalStorage.GetLocalSaves() == null && !GameServer.Instance.IsEverLogged())
		{
			Resolve();
			return;
		}
		Promise promise = new Promise();
		Promise promise2 = new Promise();
		// Race lets OnLogin run once for whichever promise settles first, so a timeout continues
		// exactly as a successful login would.
		Promise.Race(promise, promise2).Done(delegate
		{
			OnLogin();
		});
		InvokeHelper.Invoke(delegate
		{
			promise2.Resolve();
		}, Constants.SECOND_LOGIN_TIMEOUT);
		Debug.Log("Try second login !");
		GameServer.Instance.TryLogin(delegate
		{
			promise.Resolve();
		});
	}

	private void OnLogin()
	{
		if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
		{
			MonoSingleton<SocialController>.Instance.FriendsPlatform.LoadFriends();
			MonoSingleton<SocialController>.Instance.FriendsPlatform.FBCheckInvitee();
		}
		Resolve();
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			MonoSingleton<AnalyticsController>.Instance.TrackGameEnter();
		}
	}
}
