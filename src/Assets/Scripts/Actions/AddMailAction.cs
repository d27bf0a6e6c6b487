/*
 * Scripted action that delivers a mail through the GameController's mail system. Start and
 * ForceFinish both add the mail. By default it is added silently by id. With instantDisplay its
 * popup opens instead, and the mail is claimed when that popup closes. Update ends the action once
 * no popup is pending.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class AddMailAction : ScActionBase
    {
        public string mailId;
        public bool instantDisplay;

        Mail _mail;
        UIBaseMailPopup _mailPopup;

        public AddMailAction()
        {
        }

        public override void Start()
        {
            base.Start();
            AddMail();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            AddMail();
        }

        public override void Update()
        {
            // _mailPopup stays null when instantDisplay is false, so the action finishes on its
            // first Update; otherwise it waits until the popup reaches the Closed state.
            if (_mailPopup == null || _mailPopup.IsWindowCompletelyClosed())
            {
                Finish();
            }
        }

        void AddMail()
        {
            if (instantDisplay)
            {
                _mail = MonoSingleton<GameController>.Instance.MailSystem.GetMailById(mailId);
                _mailPopup = MonoSingleton<GameController>.Instance.MailSystem.AddMailAndOpen(_mail, OnCloseMailPopupWindow);
            }
            else
            {
                MonoSingleton<GameController>.Instance.MailSystem.AddMail(mailId);
            }
        }

        void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            // _mail is only assigned on the instantDisplay path, which is also the only path that
            // registers this callback.
            if (_mail != null)
            {
                MonoSingleton<GameController>.Instance.MailSystem.ClaimMail(_mail, true);
            }
        }
    }
}
