/*
 * Loads mail definitions from the "mails" settings XML into a dictionary keyed by name when it is
 * constructed, while the save data holds the ids the player currently has. Mail windows are loaded
 * from Resources under MailWindows/PrefabName and added to the game UI on first use. They are then
 * opened at once or queued as a highest-priority game event. Adding, removing or claiming updates
 * the save data and notifies the active windows; claiming also grants the mail's rewards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Assets.Scripts.Core;

public class MailSystem
{
    /// <summary>
    /// Static definitions keyed by the XML name attribute; which mails are owned lives in the save
    /// data, not here.
    /// </summary>
    private Dictionary<string, Mail> _mails = new Dictionary<string, Mail>();

    /// <summary>
    /// These event arg objects are shared across calls; the removal args' MailId is overwritten on
    /// each claim.
    /// </summary>
    private UIEventsArgs _mailAddedEventAtgs = new UIEventsArgs{eventType = UIEventType.MailAdded};
    private UIEventsMailsArgs _mailRemovedEventAtgs = new UIEventsMailsArgs{ eventType = UIEventType.MailRemoved};
    
    public MailSystem()
    {
        Init();
    }

    private void Init()
    {
        ReadXml();
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public Mail GetMailById( string id )
    {
        return _mails.ContainsKey( id ) ? _mails[id] : null;
    }

    /// <summary>
    /// Returns null only when the mail is null. Otherwise the window is moved under the UI canvas
    /// root before it opens.
    /// </summary>
    public UIBaseMailPopup AddMailAndOpen(Mail mail, Action<PopupCallbackParameters> onCloseMailPopupWindow)
    {
        var created = CreateMailWindowPrefab(mail);

        if (created == false) return null;

        var mailWindow = UIMainController.Instance.GetWindow<UIBaseMailPopup>(mail.PrefabName);
        mailWindow.transform.SetParent( UIMainController.Instance.GetUICanvas().transform );
        
        mailWindow.OpenMailPopup(mail, onCloseMailPopupWindow);

        return mailWindow;
    }

    /// <summary>
    /// The queued event is tagged with mail.Id. chapterId is passed on only when the opened popup
    /// is a UIChapterCompletedRewardPopup.
    /// </summary>
    public void AddMailAndOpenInQueue(Mail mail, Action<PopupCallbackParameters> onCloseMailPopupWindow
                                        , string chapterId = null)
    {
        var created = CreateMailWindowPrefab(mail);

        if (created == false) return;

        MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.Enqueue(
            new ShowPopupGameEvent<UIBaseMailPopup>(mail.PrefabName, x =>
            {
                x.OpenMailPopup(mail, onCloseMailPopupWindow);

                var chapterCompletedMailPopup = x as UIChapterCompletedRewardPopup;

                if (!string.IsNullOrEmpty(chapterId) && chapterCompletedMailPopup != null)
                {
                    chapterCompletedMailPopup.SetData(chapterId);
                }
        }
            , GameEventsPriority.Highest, mail.Id));
    }

    /// <summary>
    /// Returns false only for a null mail. The prefab is loaded and added as a child popup only if
    /// no window with that name is registered yet; otherwise the existing one is reused.
    /// </summary>
    private bool CreateMailWindowPrefab(Mail mail)
    {
        if (mail == null)
        {
            Debug.LogError("Mail == null - починить!!!");
            return false;
        }

        if (UIMainController.Instance.HasWindow(mail.PrefabName) == false)
        {
            var WindowPrefab = Resources.Load<GameObject>("MailWindows/" + mail.PrefabName);
            var gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            gameUI.AddChildPopupByPrefab(WindowPrefab.GetComponent<UIBaseWindow>(), false);
            return true;
        }
        else
        {
            return true;
        }
    }
    
    
    public void AddMail( string id )
    {
        StorageController.Instance.SavesData.AddMail(id);
        UIMainController.Instance.NotifyActiveWindows( _mailAddedEventAtgs );
    }

    public void RemoveMail( string id )
    {
        if ( !StorageController.Instance.SavesData.ContainsMail( id ) )
        {
            return;
        }

        StorageController.Instance.SavesData.RemoveMail( id );
        UIMainController.Instance.NotifyActiveWindows( _mailAddedEventAtgs );
    }

    /// <summary>
    /// instantMail skips the ownership check for mail that was never saved. Save data is updated
    /// and windows are notified before the rewards are granted.
    /// </summary>
    public void ClaimMail( Mail mail, bool instantMail = false)
    {
        if ( !instantMail && !StorageController.Instance.SavesData.ContainsMail( mail.Id ) )
        {
            return;
        }

        StorageController.Instance.SavesData.RemoveMail( mail.Id );
        _mailRemovedEventAtgs.MailId = mail.Id;
        UIMainController.Instance.NotifyActiveWindows( _mailRemovedEventAtgs );
        mail.ReceiveAllRewards();        
    }

    public IEnumerable<string> GetMailIds()
    {
        return StorageController.Instance.SavesData.GetMailIds();
    }

    /// <summary>
    /// Returns false and leaves the dictionary empty if the asset is missing. Repeated names are
    /// read into the same Mail object.
    /// </summary>
    private bool ReadXml()
    {
        TextAsset textAsset = AssetBundlesLoader.Instance.GetSettingsXMLAsset(null, "mails");

        if (!textAsset)
        {
            Debug.Log("Problem loading XML");
            return false;
        }

        MemoryStream stream = new MemoryStream(textAsset.bytes);
        XmlReader reader = XmlReader.Create(stream);

		reader.MoveToContent();

        while ( reader.ReadToFollowing( "mail" ) )
        {
            if ( reader.NodeType == XmlNodeType.Element )
            {
                string id = reader.GetAttribute( "name" );
                if ( !_mails.ContainsKey( id ) )
                {
                    _mails.Add( id, new Mail( id ) );
                }

                // ReadSubtree limits each Mail to its own element, so the outer reader continues
                // at the next sibling.
                _mails[id].ReadXml( reader.ReadSubtree() );
            }
        }

        return true;
    }
}
