/*
 * Requests PN rewards from the game server by posting the client's platform, game version and
 * uibundle version to the "pnrewards" path.
 */
using UnityEngine;

public class PNGameServerInterface : BaseGameServerInterface
{
    public PNGameServerInterface(GameServerAPI api) : base(api)
    {
    }

    public void GetPNRewards(System.Action<PNRewardDTO[]> callback)
	{
		GameServerPostRequest<ClientVersionsDTO, PNRewardDTO[]> request = new GameServerPostRequest<ClientVersionsDTO, PNRewardDTO[]>();
		request.path = "pnrewards";
		request.postData = GetClientVersionsData();

		// The reply passes through the base OnResponse before the reward array reaches the
		// caller's callback.
		request.callback = (x) =>
		{
			OnResponse<PNRewardDTO[]>(x, callback);
		};

		// The request is logged under PN_REWARDS before it is sent.
		DebugRequest("PN_REWARDS", request);

		API.Post(request);
	}

	private ClientVersionsDTO GetClientVersionsData()
	{
		ClientVersionsDTO data = new ClientVersionsDTO();
		data.platform = ConstantsNetwork.GetPlatformType();
		data.gameversion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
		data.version = MonoSingleton<AssetBundlesLoader>.Instance.GetServerBundleParams("uibundle").version;

		return data;
	}

}
