/*
 * Drives the notification bar: a hearts counter, a daily challenge icon with its own countdown,
 * and mail notifications kept in a dictionary keyed by mail id. Mail elements are instantiated
 * from a template into the layout group as ids appear. Removing one moves the count and visibility
 * to whichever entry now comes first. Start loads existing mail, subscribes to the social logout
 * event that OnDestroy unsubscribes from, and enables the server auto checker.
 */
using GameUtils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using DG.Tweening;

public class UINotificationsPanel : MonoBehaviour
{
    public UIAdvancedLayoutGroup advancedLayoutGroup;
    public UIHeartsNotificationElement heartsNotificationElement;
    public UISaleNotificationContainer saleNotificationContainer;
    public UIChallengeNotificationElement challengesNotificationElement;    
    public UIMailNotificationElement notificationTemplate;

    [SerializeField]
    private UITweenElementAnimation _tweenAnim;

    private Dictionary<string, UIMailNotificationElement> _list = new Dictionary<string, UIMailNotificationElement>();

    void Start()
    {
        UpdateMailNotifications();
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogout += new Action(ObnFBLogout);
        GameServer.Instance.EnableAutoChecker(ConstantsNetwork.AUTO_CHECKER_DEFAULT_INTERVAL);
    }

    void OnDestroy()
    {
        // Unsubscribes only while the social controller singleton still exists.
        if(MonoSingleton<SocialController>.HasInstance)
        {
            MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogout -= new Action(ObnFBLogout);
        }
    }

    public void PlayElementAnimation(bool show)
    {
        _tweenAnim.PlayAnimation(show ? "show" : "hide");
    }

    public void UpdateHeartsNotifications()
    {
        var count = SimpleMonoSingleton<MessagesManager>.Instance.GetTotalInboxCount();
        heartsNotificationElement.UpdateElement(count);
    }

    public UIMailNotificationElement GetFirstMailNotification()
    {
        // Returns null when no mail is tracked; otherwise it returns the visible first entry.
        if(_list.Count <= 0)
        {
            return null;
        }
        return _list.First().Value;
    }

    public void OnMailAdded()
    {
        UpdateMailNotifications();
    }

    public void OnMailRemoved(UIEventsMailsArgs args)
    {
        RemoveNotificationElement(args.MailId);
    }

    private void ObnFBLogout()
    {
        heartsNotificationElement.HideElement();
    }

    public void SetChallengeIcon(DailyChallenge ch)
    {
        // A null challenge hides the icon and stops its timer.
        var state = ch != null;
        challengesNotificationElement.gameObject.SetActive(state);
        if (state)
        {
            var sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>(ch.DCSO.bundlesName, ch.DCSO.iconName);
            // Falls back to the default icon when the challenge's bundle has no sprite under its
            // icon name.
            if(sprite != null)
            {
                challengesNotificationElement.defaultIcon.gameObject.SetActive(false);
                challengesNotificationElement.specialIcon.gameObject.SetActive(true);
                challengesNotificationElement.specialIcon.sprite = sprite;
            }
            else
            {
                challengesNotificationElement.specialIcon.gameObject.SetActive(false);
                challengesNotificationElement.defaultIcon.gameObject.SetActive(true);
            }
           
            // Each tick reads the challenge passed here until SetChallengeIcon runs again.
            challengesNotificationElement.timer.StartUpdater(() => { UpdateChTime(ch); }, 1);
        }
        else
        {
            challengesNotificationElement.timer.StopUpdater();
        }
    }

    private void UpdateChTime(DailyChallenge ch)
    {
        var secondsLeft = ch.GetSecondsLeft();
        // Once time runs out, the timer shows dashes and the challenge list is refreshed.
        if (secondsLeft >= 0)
        {
            challengesNotificationElement.timerText.text = TextUtils.SecondsToText(secondsLeft);
        }
        else
        {
            challengesNotificationElement.timerText.text = "---";
            MonoSingleton<GameController>.Instance.DailyChallenges.UpdateChallenges();
        }
    }

    private void UpdateMailNotifications()
    {
        // Does nothing until the game controller exists and progress is loaded. Start and
        // OnMailAdded both call it, so ids already tracked are skipped.
        if (!MonoSingleton<GameController>.HasInstance || !MonoSingleton<GameController>.Instance.IsProgressLoaded())
        {
            return;
        }
        var allMailIds = MonoSingleton<GameController>.Instance.MailSystem.GetMailIds();
        foreach (var id in allMailIds)
        {
            if(!_list.ContainsKey(id))
            {
                AddMailNotificationElement(id);
            }
        }
    }

    private void AddMailNotificationElement(string id)
    {
        UIMailNotificationElement element = Instantiate(notificationTemplate.gameObject).GetComponent<UIMailNotificationElement>();
        Mail mail = MonoSingleton<GameController>.Instance.MailSystem.GetMailById(id);
        element.SetMail(mail);
        // Dictionary.Add throws on a duplicate id, which is why UpdateMailNotifications checks
        // ContainsKey first.
        _list.Add(id, element);                
        // The first element in dictionary order holds the count. Every element other than the first
        // is hidden.
        var first = _list.First().Value;
        first.SetMailCount(_list.Count);
        element.transform.SetParent(advancedLayoutGroup.transform, false);

        // Visibility is reapplied to every entry, so the newly parented element never stays shown
        // beside the first.
        foreach (var other in _list.Values)
        {
            other.gameObject.SetActive(other == first);
        }

        // Rebuilds once the new child is parented and visibility is set.
        advancedLayoutGroup.RebuildLayout();        
    }

    private void RemoveNotificationElement(string id)
    {
        // Ids that are not tracked are ignored.
        if (_list.ContainsKey(id))
        {
            var element = _list[id];
            Destroy(element.gameObject);
            _list.Remove(id);

            // The new first entry takes the updated count and is shown. For example, removing the
            // visible one of three leaves the next first entry showing 2.
            if (_list.Count > 0)
			{
				var newMResult = _list.First().Value;
				newMResult.SetMailCount(_list.Count);
                newMResult.gameObject.SetActive(true);
            }            
        }
    }
}
