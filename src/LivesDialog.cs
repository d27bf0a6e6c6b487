/*
 * Dialog offered when lives are needed. On opening it shows the watch-ad element only if NoLives
 * ads should display and one is available, and moves itself to the front. Its buttons close it and
 * then open the friends platform's send or ask flow. They can also show a NoLives ad.
 */
using System;
using UnityEngine;

public class LivesDialog : BaseDialog
{
    [SerializeField]
    private GameObject _watchAdElement;

    protected override void OnOpen(params object[] param)
    {
        UpdateWatchAdElement();

        // As last sibling it draws on top of the other children of its parent.
        transform.SetAsLastSibling();
    }

    public void SendLives()
    {
        // The callback is taken off before Close, so Close does not call it and it is invoked once
        // afterwards.
        Action<PopupCallbackParameters> callback = OnClose;
        OnClose = null;
        Close();

        MonoSingleton<SocialController>.Instance.FriendsPlatform.TryOpenSendLifes();

        if (callback != null)
        {
            callback(new PopupCallbackParameters
            {
                CallbackType = PopupCallbackType.None
            });
        }
    }

    public void AskForLives()
    {
        // Same order as SendLives: the callback is detached before Close and invoked once, with
        // type None, after the ask flow opens.
        Action<PopupCallbackParameters> callback = OnClose;
        OnClose = null;
        Close();

        MonoSingleton<SocialController>.Instance.FriendsPlatform.TryOpenAskLives();

        if (callback != null)
        {
            callback(new PopupCallbackParameters
            {
                CallbackType = PopupCallbackType.None
            });
        }
    }

    public void UpdateWatchAdElement()
    {
        if (_watchAdElement != null)
        {
            _watchAdElement.SetActive(ShouldDisplayWatchAd());
        }
    }

    public void WatchAd()
    {
        // If no ad is available, nothing happens and the dialog stays open.
        if (MonoSingleton<GameController>.Instance.Ads.IsAdAvailable(AdLocation.NoLives, out AdUnit adUnit))
        {
            MonoSingleton<GameController>.Instance.Ads.ShowAd(adUnit, AdLocation.NoLives);

            CloseWindow(new PopupCallbackParameters()
            {
                CallbackType = PopupCallbackType.None
            });
        }
    }

    /// <summary>
    /// Both checks must pass: NoLives ads should display, then an ad must be available.
    /// </summary>
    private bool ShouldDisplayWatchAd()
    {
        if (!MonoSingleton<GameController>.Instance.Ads.ShouldDisplay(AdLocation.NoLives))
        {
            return false;
        }

        return MonoSingleton<GameController>.Instance.Ads.IsAdAvailable(AdLocation.NoLives);
    }
}
