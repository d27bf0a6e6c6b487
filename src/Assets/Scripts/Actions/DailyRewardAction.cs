/*
 * Hands out the reward mail for the quest's current chapter day. It builds the mail id from the
 * parent chapter and day, looks the mail up, and queues it to open in a popup. When the popup
 * closes, the mail is claimed, day completion is sent to analytics, and the action finishes.
 * ForceFinish also queues the mail, but leaves finishing to the popup callback.
 */
using Assets.Scripts.Quests;

namespace Assets.Scripts.Actions
{
    /// <summary>
    /// Gives out the reward mail for the current chapter day. The action finishes at once, since the
    /// queued mail popup opens only while no action runs.
    /// </summary>
    public class DailyRewardAction : ScActionBase
    {
        /// <summary>
        /// Kept so the popup close callback claims the same mail that GetReward queued.
        /// </summary>
        private Mail _mail;

        public override void Start()
        {
            base.Start();
            GetReward();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            GetReward();
        }

        private void GetReward()
        {
            var chapterId = ParentQuest.ParentDay.ParentChapter.Id;
            var dayId = ParentQuest.ParentDay.Id;
            // For example, chapter Id "C1" and day Id 2 give "C1Day2Reward".
            var mailID = $"{chapterId}Day{dayId}Reward";

            _mail = GameController.Instance.MailSystem.GetMailById(mailID);
            GameController.Instance.MailSystem.AddMailAndOpenInQueue(_mail, OnCloseMailPopupWindow);
        }

        private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            // When no mail was found, nothing is claimed or tracked, but Finish still runs below.
            if (_mail != null)
            {
                GameController.Instance.MailSystem.ClaimMail(_mail, true);

                // Analytics is reported only while an AnalyticsController instance exists.
                if (AnalyticsController.HasInstance)
                {
                    var chapterId = ParentQuest.ParentDay.ParentChapter.Id;
                    var dayId = ParentQuest.ParentDay.Id;
                    AnalyticsController.Instance.TrackDayFinished(chapterId, dayId);
                }
            }

            Finish();
        }
    }
}
