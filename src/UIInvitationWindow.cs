/*
 * Invitation window that lists the player's connected friends, shows a currency progress bar and
 * wires the copy-link and share buttons to the invite controller. OpenWindow resets the view to a
 * loading state and asks the invite controller for the friend list. The answer arrives in
 * OnFriendsListReceived, which fills the neighbor container through DisplayFriends. The currency
 * count is set on open and again on each FrendiesUpdated UI event, and every update replays the
 * circle animation and moves the bar's top marker. Context menu methods fill or toggle the list
 * with test data.
 */
using GameUtils;
using Assets.Scripts.Core;
using Assets.Scripts.Network.DTOs;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Extensions;
using Assets.Scripts.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Invitation window UI controller
/// </summary>
[ExecuteInEditMode()]
public class UIInvitationWindow : UIBaseWindow, ILocalize
{

    public Animation circleAnimation;
    [SerializeField] private UINeighborsContainer uiNeighborsContainer;
    [SerializeField] private GameObject neighborsIconGO;
    [SerializeField] private GameObject neighborsListGO;
    [SerializeField] private RectTransform progressbarTopRT;
    [SerializeField] private TextMeshProUGUI _friendiesCountText;
    [Header("Buttons")]
    [SerializeField] private Button copyReferenceButton;
    [SerializeField] private Button shareLinkButton;
    [SerializeField] private TextMeshProUGUI _friendCountText;
    [SerializeField] private Image _progressBarImage;
    [SerializeField] private GameObject _goNoInternetAccess;
    [SerializeField] private GameObject _goLoading;

    [NonSerialized]
    public string path;

    private float m_XAxis, m_YAxis;
    private bool isNeighborListEnabled = true;
    /// <summary>
    /// Currency amount that fills the bar completely; TestNumFriendies also scales by it.
    /// </summary>
    private int maxNumFriendies = 50;
    /// <summary>
    /// Lowest anchored y of the top marker, so the marker stays visible at small or zero fill.
    /// </summary>
    public float progressBarTopMinY = 13.6f;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        uiNeighborsContainer.Init();
        
        copyReferenceButton.onClick.AddListener(MonoSingleton<GameController>.Instance.Invite.OnCopyLinkButtonClicked);
        shareLinkButton.onClick.AddListener(() =>
        {
            MonoSingleton<GameController>.Instance.Invite.ShareLink();
        });
    }

    public void PlayCirlceAnimation()
    {
        circleAnimation.Play();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        // Both status objects are reset on every open, so a failure message from an earlier open
        // does not stay up while the new request loads.
        _goNoInternetAccess.SetActive(false);
        _goLoading.SetActive(true);
        // The count shows 0 until the friend list arrives.
        UpdateNumFriends(0);
        UpdateFrendiesCount(MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Frendies));
        // Reapplies the last list-or-icon state: the list is shown at first, and later the state
        // follows whether the last received list was empty.
        SetNeighborListEnabled(isNeighborListEnabled);

        // The request is asynchronous; its callback hides the loading object and shows either the
        // friends or the no-connection object.
        MonoSingleton<GameController>.Instance.Invite.ConnectFriends(OnFriendsListReceived);
        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.OpenedWindow, null);
    }


    protected void OnFriendsListReceived(bool success, ConnectFriendResponse obj)
    {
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

    /// <summary>
    /// Receives the UI events.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        base.ReceiveUIEvents(args);

        switch (args.eventType)
        {
            case UIEventType.FrendiesUpdated:
                // This event type must carry UIEventsValueChangedArgs, because any other args type
                // fails the cast.
                UpdateFrendiesCount(((UIEventsValueChangedArgs)args).NewValue);
                break;
        }
    }

    /// <summary>
    /// This to remove test added connections of current device when neighbours
    /// list is broken.
    /// </summary>
    [ContextMenu("RemoveAllFriendsConnections")]
    public void RemoveAllFriendsConnections()
    {
        MonoSingleton<GameController>.Instance.Invite.RemoveAllFriendsConnections();
    }

    /// <summary>
    /// Test method to add random neighbors to the list
    /// </summary>
    [ContextMenu("GenerateNeighbors")]
    public void GenerateNeighbors()
    {
        List<Neighbor> neighborsTest = new List<Neighbor>();

        // Ten fake neighbors with ids 0 to 9, names of 10 to 19 random characters, and about half
        // marked as social friends.
        for (int i = 0; i < 10; i++)
        {
            Neighbor n = new Neighbor
            {
                NeighborName = RandomTextGenerator.RandomString(UnityEngine.Random.Range(10, 20)),
                Id = i,
                isFBfriend = UnityEngine.Random.value < 0.5f,
            };

            neighborsTest.Add(n);
        }

        // Clearing and re-initialising first replaces any earlier list instead of merging into it.
        uiNeighborsContainer.ClearAllItems();
        uiNeighborsContainer.Init();
        uiNeighborsContainer.UpdateContainer(neighborsTest);


        // Applies trailing-dot wrapping to every text inside the generated items.
        TextMeshProUGUI[] texts = uiNeighborsContainer.elementsRoot.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI text in texts)
        {
            text.WrapWithTrailingDots(3);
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
        // Turn on/off neighbors list in the window
        SetNeighborListEnabled(objFriends.Count != 0);

        // Update number of friends (for the progresbar and the number)
        UpdateNumFriends(objFriends.Count);

        // Prepare data for the neighbors list
        List<Neighbor> neighbours = new List<Neighbor>();
        // Fetched once before the loop and passed to GetFriendName for each friend.
        var fbFriendsById = InviteController.GetFacebookFriendsById();
        float animationDelay = 0.5f;
        foreach (ConnectFriendResponse.FriendInfo objFriend in objFriends)
        {
            bool isFriendOnFB;
            string friendsName = InviteController.GetFriendName(objFriend, out isFriendOnFB, fbFriendsById);

            neighbours.Add(new Neighbor
            {
                NeighborName = friendsName,
                Id = objFriend.id,
                FbId = objFriend.fbid,
                isFBfriend = isFriendOnFB,
                AvatarId = objFriend.aid,
                animationDelay = animationDelay
            });

            // Each friend's delay grows by one second, so items animate in at 0.5, 1.5, 2.5
            // seconds and so on.
            animationDelay += 1.0f;
        }

        // Update the view
        uiNeighborsContainer.UpdateContainer(neighbours);
    }

    private void UpdateNumFriends(int numFriends)
    {
        _friendCountText.text = numFriends.ToString();
    }

    /// <summary>
    /// This is used in test,  openwindows
    /// </summary>
    /// <param name="numFriendiesNorm"></param>
    public void TestNumFriendies(float numFriendiesNorm)
    {
        // The cast truncates, so with maxNumFriendies at 50, an input of 0.5 gives 25 and 0.99
        // gives 49.
        UpdateFrendiesCount((int)(numFriendiesNorm * maxNumFriendies));
    }

    private void UpdateFrendiesCount(int amount)
    {
        PlayCirlceAnimation();

        _friendiesCountText.text = amount.ToString();
        // The amount is cast to float before dividing, so 25 gives 0.5 rather than 0; Image clamps
        // fillAmount to 0..1, so any amount above maxNumFriendies shows a full bar.
        _progressBarImage.fillAmount = (float)amount / maxNumFriendies;

        // progressbar height in UI relative units without scale
        var maxProgressHeightRelativeUnits = ((RectTransform)progressbarTopRT.parent).rect.height;

        // The marker height follows the fill: a parent height of 400 with fill 0.5 puts it at 200,
        // and fill 0 keeps it at progressBarTopMinY.
        var y = Mathf.Max(progressBarTopMinY, maxProgressHeightRelativeUnits * _progressBarImage.fillAmount);

        progressbarTopRT.anchoredPosition = new Vector2(0, y);
    }

    private void SetNeighborListEnabled(bool isEnabled)
    {
        isNeighborListEnabled = isEnabled;

        // The icon and the list are never shown together; the icon takes the list's place when
        // there are no friends.
        neighborsIconGO.SetActive(!isEnabled);
        neighborsListGO.SetActive(isEnabled);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Every CloseWindow call is logged as a close-button action, after the base close has run.
        MonoSingleton<AnalyticsController>.Instance.TrackInvitationAction(InvitationActionParams.InvitationActionType.ClickedCloseButton, null);
    }
}
