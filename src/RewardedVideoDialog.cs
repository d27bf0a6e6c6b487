using TMPro;
using UnityEngine;

/// <summary>
/// Offers a rewarded video. Params: AdUnit, AdLocation, SourceParameters, which Watch hands to the
/// ads controller.
/// </summary>
public class RewardedVideoDialog : BaseDialog
{
    [SerializeField]
    private TMP_Text _rewardText;

    private AdUnit _unit;
    private AdLocation _location;
    private SourceParameters _sourceParams;

    protected override void OnOpen(params object[] param)
    {
        _unit = (AdUnit)param[0];
        _location = (AdLocation)param[1];
        _sourceParams = (SourceParameters)param[2];
        _rewardText.text = _unit.GetRewardOnLocation(_location).GetAmount().ToString();
    }

    public void Watch()
    {
        // Closed first, so the reward dialog the ad opens comes on top.
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
        MonoSingleton<GameController>.Instance.Ads.ShowAd(_unit, _location, _sourceParams);
    }
}
