/*
 * Finishes a match-3 level. Init sets the finish flags on LevelLogic. On a win it records the coin
 * and star totals from before the rewards, freezes the HUD at those values, completes and saves
 * the level, optionally shows a share prompt before the completion dialog, posts tournament points
 * and reports analytics. On a collect-level failure it opens the out-of-moves dialog.
 */
using Core.InputModule.GameHandlers;
using DG.Tweening;
using Match3Level;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;

namespace Match3Engine
{
    /// <summary>
    /// Отвечает за окончание уровня
    /// </summary>
    public class LevelFinishHandler : Match3TaskLogicHandler
    {
        protected const int DEFAULT_FINISH_PRIOR = 50;

        protected int _finishedLevel = 0;

        /// <summary>
        /// The priority is fixed at 50, and the setter ignores assigned values.
        /// </summary>
        public override int Prior
        {
            get { return DEFAULT_FINISH_PRIOR; }
            set { }
        }

        public override void Init(LevelLogic levelLogic)
        {
            base.Init(levelLogic);

            levelLogic.ConvertLeftMovesToPowerups = true;
            levelLogic.CheckLevelWasStarted = true;
            levelLogic.RewardForLevelComplete = true;
            levelLogic.NonSpentEnergyOnFinish = false;
        }

        public override void OnLevelWasFinished(LevelFinishData levelFinishData)
        {
            AudioAssistant.Instance.Shot("YouWin");
            AudioAssistant.Instance.PlayMusic("Menu");
            // Coins and stars are read before CompleteMatch3Level, so the finish data and the HUD
            // hold the totals from before this level's rewards.
            int oldCoins = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins);
            int oldStars = GameController.Instance.GetStars();

            levelFinishData.oldCoins = oldCoins;
            levelFinishData.oldStars = oldStars;

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").coinsCountTextElement.text = oldCoins.ToString();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").starsCounterTextElement.text = oldStars.ToString();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").LockUpdateProgress(true);

            // The Default-type level number is read before completion is recorded. It is later
            // passed to the completion dialog and checked against the tournament threshold.
            _finishedLevel = GameController.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level();

            GameController.Instance.CurrentMatch3Getter.CompleteMatch3Level(levelFinishData);
            GameController.Instance.CurrentMatch3Getter.Match3LevelStarted(false);

            Assets.Scripts.Core.StorageController.Instance.SaveAll();
            LevelLoadController.Instance.OnLevelEnd(true);

            int Complexity = LevelLoadController.Instance.GetLevelСomplexity(levelFinishData.levelNum);

            // When the level's complexity is above zero and level sharing is available, the
            // completion window opens from the share dialog's callback. Otherwise it opens at
            // once.
            if (Complexity > 0 && SocialController.Instance.IsShareAvailable(SocialShareType.LevelCompleted))
                ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("ShareMotivationDialog", (x) => OpenLevelCompleteWindow(levelFinishData));
            else
                OpenLevelCompleteWindow(levelFinishData);

            PostTPoints();
            SessionAssistant.logic.AnalyticsCollector.OnLevelComplete(levelFinishData);
        }

        /// <summary>
        /// Posts the session's tournament points and shows them in the game UI. It does nothing
        /// when tournaments are disabled or the finished level is below minM3LevelForTournaments.
        /// </summary>
        protected void PostTPoints()
        {
            TournamentSettings tsettings = ResourceManager.GetTournamentSettings();

            if (tsettings.disableTournaments)
            {
                return;
            }

            if (this._finishedLevel >= tsettings.minM3LevelForTournaments)
            {
                int points = SessionAssistant.logic.TournamentPoints;
                UIGameWindow gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                gameUI.SetAddedTPointsCount(points);
                GameController.Instance.M3Tournaments.PostScore(points, () => { Debug.Log("GameController.Instance.M3Tournaments.PostScore result"); });
            }
        }

        public override void OnLevelWasFailed()
        {
            // Only collect levels open the out-of-moves dialog, passing their progress and fail
            // count. Other level logics do nothing here.
            if (levelLogic is CollectLevelLogic)
            {
                CollectLevelLogic.CollectingProgressData[] collectingProgressDatas = (levelLogic as CollectLevelLogic).Collecting;
                int FailsCount = (levelLogic as CollectLevelLogic).FailsCount;
                ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("OutOfMovesDialog", null, collectingProgressDatas, FailsCount);
            }
        }

        void OpenLevelCompleteWindow(LevelFinishData levelFinishData)
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BackGround.SetActive(true);
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("CompleteLevelDialog", null, levelFinishData, _finishedLevel);
        }
    }
}
