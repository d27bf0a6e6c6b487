/*
 * Runs the invite-friends dialog. On open it shows a loading state, fills the friendies counter
 * and progress bar, and asks the invite controller for the connected friends list. The reply
 * callback hides the loading indicator and then either builds Neighbor entries for the list
 * container or shows the no-internet panel. A Facebook login handler is subscribed by the
 * invite-Facebook button and unsubscribed on Close, and a successful login asks for the friends
 * list again. Context-menu methods fill or toggle the list with test data from the editor.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using Assets.Scripts.UI.Extensions;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;
using UnityEngine.UI;

public class InvitationDialog : BaseDialog, ILocalize
{
    //--Circle icon--
    public Animation circleAnimation;


    [SerializeField]
    private UINeighborsContainer uiNeighborsContainer;
    [SerializeField]
    private GameObject neighborsIconGO;
    [SerializeField]
    private GameObject neighborsListGO;
    [SerializeField]
    private RectTransform progressbarTopRT;
    [SerializeField]
    private TextMeshProUGUI _friendiesCountText;

    [SerializeField]
    [Header("Buttons")]
    private Button copyReferenceButton;
    [SerializeField]
    private Button shareLinkButton;
    /// <summary>
    /// Fired on open and after each friends list is shown, but only while the friends platform
    /// reports a login.
    /// </summary>
    [SerializeField]
    private UnityEvent OnFBLogined;

    [SerializeField]
    private TMP_Text userName;
    [SerializeField]
    private TextMeshProUGUI _friendCountText;
    [SerializeField]
    private Image _progressBarImage;

    [SerializeField]
    private GameObject _goNoInternetAccess;
    [SerializeField]
    private GameObject _goLoading;
    [SerializeField]
    private Sprite _buttonGrey;
    [SerializeField]
    private Image _fbButtonImage;

    public string path;

    private float m_XAxis;

    private float m_YAxis;

    public InvitationDialog()
    {
    }

    /// <summary>
    /// OnOpen reapplies this stored value, so a reopened dialog starts with whichever of icon or
    /// list it last showed.
    /// </summary>
    private bool isNeighborListEnabled = true;
    /// <summary>
    /// Friendies count that fills the bar completely. For example, 25 gives a fillAmount of 0.5.
    /// </summary>
    private int maxNumFriendies = 50;
    /// <summary>
    /// Lowest anchored Y for the bar's top marker, so the marker keeps this height even at very
    /// small fills.
    /// </summary>
    public float progressBarTopMinY = 13.6f;

    protected override void OnOpen(params object[] param)
    {
        uiNeighborsContainer.Init();
        copyReferenceButton.onClick.AddListener(CopyReference);
        shareLinkButton.onClick.AddListener(() => MonoSingleton<GameController>.Instance.Invite.ShareLink());
        _goNoInternetAccess.SetActive(false);
        _goLoading.SetActive(true);
        // Shows zero friends until the server reply replaces the count.
        UpdateNumFriends(0);
        UpdateFrendiesCount(MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Frendies));


        SetNeighborListEnabled(isNeighborListEnabled);
        // The result comes back through OnFriendsListReceived, which is also reused after a
        // Facebook login.
        MonoSingleton<GameController>.Instance.Invite.ConnectFriends(OnFriendsListReceived);
        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.OpenedWindow);


        if(MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            OnFBLogined.Invoke();
        }
    }

    public void OnFacebookLogined()
    {
        _fbButtonImage.sprite = _buttonGrey;
    }
    public void SetName()
    {
        string namePlayer = MonoSingleton<SocialController>.Instance.FriendsPlatform.NamePlayer;
        // The localized default name is used when the platform name is null or empty.
        string text = Language.Get("PlayerNameDefault", "Common");

        userName.text = !string.IsNullOrEmpty(namePlayer) ? namePlayer : text;
    }
    private void CopyReference()
    {
        MonoSingleton<GameController>.Instance.Invite.OnCopyLinkButtonClicked();
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("SimplePopupInviteLinkCopiedDialog");
    }

    protected void OnFriendsListReceived(bool success, ConnectFriendResponse obj)
    {
        // Loading is hidden on both outcomes, and only a failure shows the no-internet panel.
        _goLoading.SetActive(false);
        if (success)
        {
            DisplayFriends(obj.friends);
        }
        else
        {
            _goNoInternetAccess.SetActive(true);
        }
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        base.ReceiveUIEvents(args);
        switch (args.eventType)
        {
            case UIEventType.FrendiesUpdated:
                // The cast assumes that every FrendiesUpdated event carries
                // UIEventsValueChangedArgs; any other args type would throw here.
                UpdateFrendiesCount(((UIEventsValueChangedArgs)args).NewValue);
                break;
        }
    }

    [ContextMenu("RemoveAllFriendsConnections")]
    public void RemoveAllFriendsConnections()
    {
        MonoSingleton<GameController>.Instance.Invite.RemoveAllFriendsConnections();
    }

    [ContextMenu("GenerateNeighbors")]
    public void GenerateNeighbors()
    {
        List<Neighbor> items = new List<Neighbor>();
        // Builds ten test neighbors with ids 0–9 and names 10–19 characters long (the int
        // Random.Range excludes its max). About half of them are marked as Facebook friends.
        for (int i = 0; i < 10; i++)
        {
            Neighbor item = new Neighbor
            {
                NeighborName = RandomTextGenerator.RandomString(UnityEngine.Random.Range(10, 20)),
                Id = i,
                isFBfriend = UnityEngine.Random.value < 0.5f
            };
            items.Add(item);
        }

        // The container is cleared and reinitialized so that test entries replace any real ones.
        uiNeighborsContainer.ClearAllItems();
        uiNeighborsContainer.Init();
        uiNeighborsContainer.UpdateContainer(items);

        // Each label that wraps onto a second line is cut to its first line with trailing dots.
        TMPro.TextMeshProUGUI[] texts = uiNeighborsContainer.elementsRoot.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
        foreach (TMPro.TextMeshProUGUI text in texts)
        {
            text.WrapWithTrailingDots();
        }
    }

    [ContextMenu("TestSetNeighborListEnabled")]
    public void TestSetNeighborListEnabled()
    {
        SetNeighborListEnabled(!isNeighborListEnabled);
    }

    public void OnLanguageSwitch()
    {
    }

    public void DisplayFriends(List<ConnectFriendResponse.FriendInfo> objFriends)
    {
        // An empty friends list shows the icon instead of the list.
        SetNeighborListEnabled(objFriends.Count != 0);
        UpdateNumFriends(objFriends.Count);

        List<Neighbor> neighbors = new List<Neighbor>();
        // The Facebook friends lookup is fetched once and shared by every name resolution in the
        // loop.
        var fbFriendsById = InviteController.GetFacebookFriendsById();
      
        // Heart animations are staggered: the first neighbor plays at 0.5 s, then 1.5 s, 2.5 s and
        // so on.
        var delay = 0.5f;

        foreach (var friend in objFriends)
        {
            // isFB comes from the name lookup and chooses the Facebook frame on the entry.
            var name = InviteController.GetFriendName(friend, out bool isFB, fbFriendsById);

            Neighbor neighbor = new Neighbor
            {
                NeighborName = name,
                Id = friend.id,
                FbId = friend.fbid,
                isFBfriend = isFB,
                AvatarId = friend.aid,
                animationDelay = delay
            };
            delay += 1;

            neighbors.Add(neighbor);
        }

        if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            OnFBLogined.Invoke();
        }

        // The container clears itself before adding, so this replaces every earlier entry.
        uiNeighborsContainer.UpdateContainer(neighbors);
    }

    private void UpdateNumFriends(int numFriends)
    {
         _friendCountText.text = numFriends.ToString();
    }

    public void TestNumFriendies(float numFriendiesNorm)
    {
        // Maps 0–1 onto 0–maxNumFriendies. For example, 0.3 gives 15, since the cast truncates
        // toward zero.
        UpdateFrendiesCount((int)(numFriendiesNorm * maxNumFriendies));

    }
    public void PlayCirlceAnimation()
    {
        circleAnimation.Play();
    }

    public void OnInviteFbFriendsButtonClick()
    {
        // The handler is removed before being added, so repeated clicks keep a single subscription.
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += FbLoginCallBack;
        // Players who never logged in to Facebook get the sign-in dialog first; the others log in
        // straight away.
        if (!MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FacebookSignInDialog");
        }
        else
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking();
        }
    }

    public void FbLoginCallBack(bool succes)
    {
        if (succes)
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFbName();
            // A successful login opens the Facebook reward dialog and then asks for the friends
            // list again.
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog",null, UIRewardType.Facebook, 0, 0);
            MonoSingleton<GameController>.Instance.Invite.ConnectFriends(OnFriendsListReceived);
        }
    }

    public void OnInviteOtherFriendsButtonClick()
    {
        MonoSingleton<GameController>.Instance.Invite.ShareLink();
    }
    private void UpdateFrendiesCount(int amount)
    {
        PlayCirlceAnimation();
        _friendiesCountText.text = amount.ToString();
        // Unity clamps fillAmount to 0–1, so counts above maxNumFriendies show a full bar.
        _progressBarImage.fillAmount = amount / (float)maxNumFriendies;

        // The marker sits at parent height × fill, but never below progressBarTopMinY. For
        // example, a height of 200 and 10 friendies give 0.2 × 200 = 40.
        float anchoredY = Mathf.Max(progressBarTopMinY, ((RectTransform)progressbarTopRT.parent).rect.height * _progressBarImage.fillAmount);
        progressbarTopRT.anchoredPosition = new Vector2(0, anchoredY);
    }

    private void SetNeighborListEnabled(bool isEnabled)
    {
        isNeighborListEnabled = isEnabled;
        // The placeholder icon and the list are always shown exclusively of each other.
        neighborsIconGO.SetActive(isEnabled==false);
        neighborsListGO.SetActive(isEnabled);
    }

    public override void Close()
    {
        base.Close();
        // Removing the handler here balances the subscription made in
        // OnInviteFbFriendsButtonClick, so a closed dialog no longer reacts to logins.
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;
        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.ClickedCloseButton);
    }
}
