/*
 * Action that looks up the quest named newQuestName on Start, shows it in the game UI's quest
 * notification for duration, with Right passed as a flag, and then finishes at once. ForceFinish
 * stops the main camera from following its target and runs Start, so the notification still
 * appears.
 */
using Assets.Scripts.Quests;

namespace Assets.Scripts.Actions
{
    public class AddQuestNotificationAction : ScActionBase
    {
        public enum QuestAnimationType
        {
            Left,
            Right
        }

        public string newQuestName = string.Empty;
        public float duration;
        public QuestAnimationType animationType;

        private UIQuestNotification _questNotification;

        public override void Start()
        {
            base.Start();
            ShowNotification();
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            var mainCamera = GameController.Instance.GetMainCamera();
            mainCamera.ResetTargetTransform();

            Start();
        }

        /// <summary>
        /// Does nothing if the quest name is unknown or the game window has no notification widget;
        /// the Unity object test on _questNotification also treats a destroyed widget as missing.
        /// </summary>
        private void ShowNotification()
        {
            var quest = QuestSystem.Instance.GetQuestByName(newQuestName);
            if (quest == null) return;
            _questNotification = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").questNotification;
            if (_questNotification)
                _questNotification.ShowNotification(quest, duration,
                    animationType == QuestAnimationType.Right);
        }
    }
}
