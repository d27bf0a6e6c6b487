    /*
     * A mail popup for a finished chapter, showing a coin reward and either a share button or an
     * OK button. SetData supplies the chapter id after the window exists and sends analytics step
     * 0; closing sends step 1. When the window reaches Closed, the stored callback runs once as
     * Accepted, and the coin reward animation plays before the money view switches to the
     * area-restored view. Sharing looks up the chapter's location index and passes it to the
     * native share.
     */
    using System.Linq;

    using Assets.Scripts.Quests;

    using UnityEngine;

    public class UIChapterCompletedRewardPopup : UIBaseMailPopup
    {
        [SerializeField]
        private GameObject _shareButton;
        [SerializeField]
        private GameObject okButton;
        [SerializeField]
        private GameObject _goMoney;
        [SerializeField]
        private GameObject _goAreaRestored;

        private string _chapterId;

        /// <summary>
        /// At creation _chapterId is normally still null, so the OK button shows until SetData
        /// refreshes the buttons.
        /// </summary>
        protected override void CreateWindow()
        {
            base.CreateWindow();
            UpdateShareButton();
        }

        public override void OpenWindow()
        {
            base.OpenWindow();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideBottomElements(UIAnimationMode.Default);
            SwitchMoney(true);
        }

        public override void OnWindowStateChanged()
        {
            if (CurrentState == WindowState.Closed)
            {
                // The callback is cleared after use so it runs only once.
                if(_callback != null)
                {
                    _callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
                    _callback = null;
                }

                CoinsReward coinsReward = GetCurrentCoinsReward();
                if (coinsReward != null)
                {
                    UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.PlayRewardAnimation(coinsReward, this.startPointOfCoinAnim, () =>
                        {
                            SwitchMoney(false);
                        }, false);
                }
            }
        }

        public override void ReceiveUIEvents(UIEventsArgs args)
        {
            // A completed social share closes the popup.
            if (args.eventType == UIEventType.SocialPostShared)
            {
                this.CloseWindow();
            }
        }

        public override void CloseWindow()
        {
            UIGameWindow gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.RewardAnimation.KillRewardAnimation();
            gameWindow.ShowBottomElements();
            base.CloseWindow();

            if (AnalyticsController.HasInstance)
            {
                AnalyticsController.Instance.TutorialSteps.OnCustomEvent(_chapterId, 1);
            }
        }

        void UpdateShareButton()
        {
            // Share shows only with a chapter id and an available LocationCompleted share;
            // otherwise OK shows.
            bool isShareAvaliable = _chapterId != null && SocialController.Instance.IsShareAvailable(SocialShareType.LocationCompleted);
            _shareButton.SetActive(isShareAvaliable);
            okButton.SetActive(!isShareAvaliable);
        }

        public void SetData(string chapterId)
        {
            _chapterId = chapterId;
            UpdateShareButton();

            if (AnalyticsController.HasInstance)
            {
                AnalyticsController.Instance.TutorialSteps.OnCustomEvent(_chapterId, 0);
            }
        }

        public void OnShareButtonClick()
        {
            SocialShareType shareType = SocialShareType.LocationCompleted;
            if (!SocialController.Instance.IsShareAvailable(shareType))
                return;

            var questsChapters = QuestSystem.Instance.Chapters;

            // An unknown chapter id logs an error and shares nothing.
            if (!questsChapters.ContainsKey(_chapterId))
            {
                Debug.LogError("can't find chapter id ");
                return;
            }

            var chapterLocationIndex = questsChapters.FirstOrDefault(x => x.Key.Equals(_chapterId)).Value.LocationIndex;

            SocialController.Instance.ShareNative(shareType, chapterLocationIndex.ToString());
        }

        /// <summary>
        /// Exactly one of the two objects is active at a time.
        /// </summary>
        void SwitchMoney(bool value)
        {
            _goMoney.SetActive(value);
            _goAreaRestored.SetActive(!value);
        }
    }
