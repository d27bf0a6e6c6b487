/*
 * Dialog for asking friends for lives or sending lives to them. On open it sets up the pooled
 * friends list and picks ask or send mode from the first parameter. It then shows a loading
 * indicator and requests the friends list. The response callback fills the container and decides
 * which buttons, panels and hint text are visible. Each frame, Update works out the select-all
 * state and whether the request button can be pressed from the rows' Active flags. Pressing the
 * request button hands the checked friends, with Close as the completion callback, to the messages
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class AskSendLifesDialog : BaseDialog
{
    public UIFriendsContainer FriendsContainer;

    public GameObject SelectAllFlag;

    public GameObject BottomPanel;

    [FormerlySerializedAs("AskLivesButton")]
    public Button AskLifesButton;

    public Button SendLifesButton;
    
    /// <summary>
    /// Holds whichever of AskLifesButton or SendLifesButton Init chose; OnFriendsListReceived and
    /// Update both use it, so Init must run before either of them.
    /// </summary>
    private Button currentRequestButton;

    public Button InviteFbFriendsButton;

    public Button InviteOtherFriendsButton;

    /// <summary>
    /// Mirrors whether every row is checked; Update refreshes it each frame, and CheckAll reads it
    /// to decide between checking and unchecking all rows.
    /// </summary>
    protected bool _allSelected = true;

    public TextMeshProUGUI titleText;
    public TextMeshProUGUI descriptionText;
    [SerializeField]
    private GameObject _goFriendsList;
    [SerializeField]
    private GameObject _goNoInternetAccess;
    [SerializeField]
    private GameObject _goLoading;
    [SerializeField]
    private Sprite _buttonGrey;
    [SerializeField]
    private UnityEvent OnFBLogined;
    [SerializeField]
    private TMP_Text userName;

    protected int _permissionRequestsCounter;
    public bool AllSelected
    {
        get
        {
            return _allSelected;
        }
    }

    /// <summary>
    /// When set, a successful response is treated as an empty list; OnForceNoFriendsToggle flips
    /// it.
    /// </summary>
    private bool _forceNoFriends;
    protected override void OnOpen(params object[] param)
    {

        FriendsContainer.Init();

        // The first parameter must be a bool: true opens ask mode and false opens send mode; a
        // missing or non-bool value throws here.
        var isAsk = (bool)param[0];
        
        Init(isAsk);
            
        _permissionRequestsCounter = 0;
        if (ResourceManager.GetGeneralSettings().DebugMode && AccessToken.CurrentAccessToken != null)
        {
            Debug.Log(AccessToken.CurrentAccessToken.ExpirationTime.ToString("yy-MM-dd HH:mm:ss"));
        }
        
        // The loading indicator stays visible until OnFriendsListReceived hides it, whether the
        // request succeeded or failed.
        _goLoading.gameObject.SetActive(true);
        ConnectFriends();
        transform.SetAsLastSibling();
        if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            OnFBLogined.Invoke();
        }
    }

    public void OnFacebookLogined()
    {
        InviteFbFriendsButton.GetComponent<Image>().sprite = _buttonGrey;
    }

    public void SetName()
    {
        string userName = MonoSingleton<SocialController>.Instance.FriendsPlatform.NamePlayer;
        string unknownName = Language.Get("PlayerNameDefault", "Common");
        // Falls back to the localized default player name when the platform name is null or empty.
        this.userName.text = !string.IsNullOrEmpty(userName)? userName : unknownName;
    }
    
    private void ConnectFriends()
    {
        MonoSingleton<GameController>.Instance.Invite.ConnectFriends(OnFriendsListReceived);
    }

    public void AskLives()
    {
        ProcessLifesRequest(SimpleMonoSingleton<MessagesManager>.Instance.AskLives);
    }

    public void SendLives()
    {
        ProcessLifesRequest(SimpleMonoSingleton<MessagesManager>.Instance.SendLives);
    }

    /// <summary>
    /// Callback for ConnectFriends. On failure only the no-internet panel is shown. On success the
    /// list is rebuilt, and the request button, bottom panel and select-all flag appear only when
    /// at least one friend exists. The invite-Facebook button shows only while the player is not
    /// logged in.
    /// </summary>
    private void OnFriendsListReceived(bool success, ConnectFriendResponse obj)
    {
        _goLoading.SetActive(false);
        if (!success)
        {
            _goFriendsList.SetActive(false);
            _goNoInternetAccess.SetActive(true);
            return;
        }
        _goFriendsList.SetActive(true);
        _goNoInternetAccess.SetActive(false);

        List<ConnectFriendResponse.FriendInfo> friendsList;
        if (_forceNoFriends)
        {
            friendsList = new List<ConnectFriendResponse.FriendInfo>();
        }
        else
        {
            friendsList = obj.friends;
        }

        FriendsContainer.UpdateContainer(friendsList);
        
        var havingOneOrMoreItems = friendsList != null && friendsList.Count > 0;
        
        var fbPlatformIsLoggedIn = MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn();
        InviteFbFriendsButton.gameObject.SetActive(!fbPlatformIsLoggedIn);
        currentRequestButton.gameObject.SetActive(havingOneOrMoreItems);

        BottomPanel.SetActive(havingOneOrMoreItems);
        SelectAllFlag.SetActive(havingOneOrMoreItems);

        // An empty list outranks the login state. No friends shows NoFriendsInfo even when logged
        // out. Friends while logged out shows NoLoginInfo, and friends while logged in shows
        // LoginInfo.
        string textID = string.Empty;
        if (!havingOneOrMoreItems)
        {
            textID = "AskSendLifes.NoFriendsInfo";
        }
        else if (!fbPlatformIsLoggedIn)
        {
            textID = "AskSendLifes.NoLoginInfo";
        }
        else
        {
            textID = "AskSendLifes.LoginInfo";
        }
        //Show warning texts
        descriptionText.text = Language.Get(textID, "Common");
        
        if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
        {
            OnFBLogined.Invoke();
        }
    }

    public void OnInviteFbFriendsButtonClick()
    {
        // The handler is removed before it is added, so repeated clicks register it only once.
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += FbLoginCallBack;
        // A player who has never logged in to Facebook gets the sign-in dialog instead of a direct
        // login attempt.
        if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.EverLoginToFacebook)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("FacebookSignInDialog");  
        }
        else
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.LoginToFbWithInternetChecking(FacebookSocialPlatform.FbLoginRewardedType.None);
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so one click handles one login result. On success it opens the
    /// Facebook reward dialog, requests the player's name and fetches friends again so the list
    /// reflects the new login.
    /// </summary>
    public void FbLoginCallBack(bool succes)
    {
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;
        if (succes)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardReceivedDialog",null, UIRewardType.Facebook, 0, 0);
            MonoSingleton<SocialController>.Instance.FriendsPlatform.GetFbName();
            ConnectFriends();
        }
    }

    /// <summary>
    /// Also drops the login handler, so a login that finishes after the dialog has closed no longer
    /// reaches FbLoginCallBack.
    /// </summary>
    public override void Close()
    {
        base.Close();
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= FbLoginCallBack;
    }

    public void OnInviteOtherFriendsButtonClick()
    {
        MonoSingleton<GameController>.Instance.Invite.ShareLink();
    }

    public void OnCopyInviteLinkButtonClick()
    {
        MonoSingleton<GameController>.Instance.Invite.OnCopyLinkButtonClicked();
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("SimplePopupInviteLinkCopiedDialog");
    }

    protected void NoFriendsAction()
    {
    }

    /// <summary>
    /// Toggles the whole list: if every row is checked, all rows are unchecked; otherwise all rows
    /// are checked. It uses the _allSelected value from the last Update.
    /// </summary>
    public void CheckAll()
    {
        foreach (var item in FriendsContainer.GetAllItems())
        {
            item.Value.Check(!_allSelected);
        }
    }

    /// <summary>
    /// Sets the localized title and shows only the button for the chosen mode.
    /// </summary>
    public void Init(bool isAsk)
    {
        string textId = !isAsk ? "SendHearts.Title" : "AskForHearts.Title";
        titleText.text = Language.Get(textId, "Facebook");

        AskLifesButton.gameObject.SetActive(isAsk);
        SendLifesButton.gameObject.SetActive(!isAsk);

        currentRequestButton = !isAsk ? SendLifesButton : AskLifesButton;
    }

    /// <summary>
    /// Scans the rows once per frame and stops as soon as both answers are known. For example, rows
    /// [checked, unchecked] set atLeastOneActive on the first row, clear allActive on the second
    /// and break. With no rows both values end false, so the select-all flag hides and the request
    /// button is disabled.
    /// </summary>
    public void Update()
    {
        bool allActive = FriendsContainer.GetAllItems().Count > 0;
        bool atLeastOneActive = false;

        if (FriendsContainer.GetAllItems() == null)
            return;

        foreach (var item in FriendsContainer.GetAllItems())
        {
            if (item.Value.Active)
            {
                atLeastOneActive = true;
                if (!allActive)
                    break;
                continue;
            }

            if (allActive)
            {
                allActive = false;
                if (atLeastOneActive)
                    break;
            }
        }
        SelectAllFlag.SetActive(allActive);
        _allSelected = allActive;
        currentRequestButton.interactable = atLeastOneActive;
    }

    public void OnForceNoFriendsToggle()
    {
        // Fetches the list again so the toggle takes effect at once through OnFriendsListReceived.
        _forceNoFriends = !_forceNoFriends;
        ConnectFriends();
    }

    /// <param name="processLifesRequestAction">action param1:objFriends2 param2:close self callback</param>
    protected void ProcessLifesRequest(Action<List<ConnectFriendResponse.FriendInfo>, Action> processLifesRequestAction)
    {
        List<string> toInvite = new List<string>();
        FriendsContainer.Foreach((x) =>
        {
            if (x.Active)
            {
                toInvite.Add(x.Origin.FriendInfo2.id.ToString());
            }
        });

        // Only rows with Active set are passed on, in container order.
        var objFriends2 = FriendsContainer.GetAllItems()
        .Where(x => x.Value.Active)
        .Select(x => x.Value.Origin.FriendInfo2)
        .ToList();

        // Close is passed so the messages manager can close this dialog once it has finished.
        processLifesRequestAction(objFriends2, Close);
    }
}
