/*
 * Sends the friend-invite requests to the game server and passes the replies back to callers. Each
 * public method fills a GameServerPostRequest with an endpoint path, a payload and a callback,
 * then posts it through the inherited API with CurrentCredentials. Replies go to the caller's
 * callback through OnResponse, except the friend-removal call, whose reply is only logged. The
 * accept call is the only one that passes GameServerAuthType.Session explicitly.
 * PostConnectRequest is the shared entry point and routes to the IP-based connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network.DTOs;
using UnityEngine;

namespace Assets.Scripts.Network.GameServerInterfaces
{
	public class InviteGameServerInterface : BaseGameServerInterface
	{
		public InviteGameServerInterface(GameServerAPI api) : base(api)
		{}

		private EmulatePlatform emulatePlatform;

		/// <summary>
		/// Routes to the IP-based connect; the referrer-based ConnectFriendByIdRequest is not used
		/// here.
		/// </summary>
		public void PostConnectRequest(Action<ConnectFriendResponse> callback)
		{
			ConnectFriendByIPRequest(callback);
		}

		#region ConnectFriendById
		/// <summary>
		/// Reads the install referrer and posts only when it begins with "ifrom". The rest is
		/// parsed as the friend id, so "ifrom42" sends 42, and a tail that fails to parse sends 0
		/// because TryParse zeroes its out value. With an empty or different referrer nothing is
		/// posted and the callback never runs.
		/// </summary>
		[Obsolete]
		public void ConnectFriendByIdRequest(Action<ConnectFriendResponse> callback)
		{
			var friendsId = -1;
			var referURL = string.Empty;

			referURL = AppUtils.GetInstallReferrer();
    
			Debug.Log("ConnectFriendByIdRequest:" + referURL);
			if (!string.IsNullOrEmpty(referURL))
			{
				if (referURL.StartsWith("ifrom"))
				{
					int.TryParse(referURL.Replace("ifrom", string.Empty), out friendsId);
					Debug.Log("ConnectFriendByIdRequest:" + referURL);
 					var request = new GameServerPostRequest<ConnectFriendByIdRequest, ConnectFriendResponse>
					{
						path = "ifriends.connect",
						postData = new ConnectFriendByIdRequest
						{
							friendsId = friendsId
						},
						callback = (x) => { OnResponse(x, callback); }
					};
 					API.Post(request, this.CurrentCredentials);
				}
			}
		}

		#endregion

		#region ConnectFriendByIP

		public void ConnectFriendByIPRequest(Action<ConnectFriendResponse> callback)
		{
			// The payload is the JSON text built by BuildJsonConnectByIP, not a typed DTO.
			var request = new GameServerPostRequest<string, ConnectFriendResponse>
			{
				path = "ifriends.connect_by_ip",
				postData = BuildJsonConnectByIP().ToString(),
				callback = (x) => { OnResponse(x, callback); }
			};
			API.Post(request, CurrentCredentials);
		}
		
		/// <summary>
		/// Collects the device fields for the IP-based connect: os (set through JSONAddAndroidOS),
		/// os_version, and the current screen resolution width and height.
		/// </summary>
		private JSONObject BuildJsonConnectByIP()
		{
			JSONObject dataObject = new JSONObject();

			JSONAddAndroidOS(dataObject);
			dataObject.AddField("os_version", AppUtils.GetMobileOSVersion());
			dataObject.AddField("screen_width", Screen.currentResolution.width);
			dataObject.AddField("screen_height", Screen.currentResolution.height);

			return dataObject;
		}

		private static void JSONAddiOS(JSONObject json)
		{
			json.AddField("os", "ios");
		}

		private static void JSONAddAndroidOS(JSONObject json)
		{
			json.AddField("os", "android");
		}

		#endregion

		#region GetFriendsIds

		public void RequestFriendsList(Action<ConnectFriendResponse> callback)
		{
			// Posts with no body; the reply is typed as ConnectFriendResponse and goes through
			// OnResponse like the connect calls.
			var request = new GameServerPostRequest<string, ConnectFriendResponse>
			{
				path = "ifriends.list",
				postData = null,
				callback = (x) => { OnResponse(x, callback); }
			};

			API.Post(request, CurrentCredentials);
		}

		[Serializable]
		public class RequestFriendsListResponse
		{
			public List<string> friends;
		}

		#endregion

		#region Delete Friends
		private class DeleteFriendsRequestDTO
		{
			public List<string> ids;
		}

		/// <summary>
		/// Posts the given player ids to the debug remove-all endpoint; the reply is passed on to
		/// nothing, and the callback only writes a log line.
		/// </summary>
		public void RemoveFriendsRequest(List<string> playerIdsToRemoveAllFriends)
		{
			var request = new GameServerPostRequest<DeleteFriendsRequestDTO, string>
			{
				path = "ifriends.debug.remove_all_friends",
				postData = new DeleteFriendsRequestDTO()
				{
					ids = playerIdsToRemoveAllFriends
				},
				callback = (x) => { Debug.Log("on friends deleted"); }
			};

			API.Post(request, this.CurrentCredentials);
		}

		#endregion

		#region Check get friends

		[Serializable]
		private class FriendsAcceptedDTO
		{
			public List<int> ids;
		}

		public void PostGetFriendiesRequest(List<int> newIds, Action<ConnectFriendResponse> func)
		{
			// newIds must not be null, because this log line enumerates it before the request is
			// built.
			Debug.Log(String.Format("Post ifriends.accept with parameters [{0}]", string.Join(", ", newIds.Select(x => x.ToString()).ToArray())));

			var request = new GameServerPostRequest<FriendsAcceptedDTO, ConnectFriendResponse>
			{
				path = "ifriends.accept",
				postData = new FriendsAcceptedDTO()
				{
					ids = newIds
				},
				callback = (x) => { OnResponse(x, func); }
			};
			API.Post(request, CurrentCredentials, GameServerAuthType.Session);
		}

		#endregion

		#region Connect by FBId
		[Serializable]
		private class ConnectByFacebookIdDTO
		{
			public List<string> friend_ids;
		}

		public void PostConnectByFacebookID(List<string> facebookIds, Action<ConnectFriendResponse> callback)
		{
			var request = new GameServerPostRequest<ConnectByFacebookIdDTO, ConnectFriendResponse>
			{
				path = "ifriends.connect_by_fbids",
				postData = new ConnectByFacebookIdDTO()
				{
					friend_ids = facebookIds
				},
				callback = (x) => { OnResponse(x, callback); },
			};
			API.Post(request, CurrentCredentials);
		}

		#endregion
    
		private enum EmulatePlatform
		{
			Android,
			iOS
		}
	}
}
