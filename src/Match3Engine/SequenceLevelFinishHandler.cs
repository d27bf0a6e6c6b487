/*
 * Level finish handler that sets LevelLogic flags at init, and on a win records the level, updates
 * daily challenges and the challenge popup, saves and reports; on a loss it opens the out-of-moves
 * window.
 */
using Assets.Scripts.Core;

namespace Match3Engine
{
    public class SequenceLevelFinishHandler : LevelFinishHandler
    {
        public override void Init(LevelLogic levelLogic)
        {
            base.Init(levelLogic);
            levelLogic.ConvertLeftMovesToPowerups = false;
            levelLogic.CheckLevelWasStarted = true;
            levelLogic.RewardForLevelComplete = false;
            levelLogic.NonSpentEnergyOnFinish = true;
        }

        public override void OnLevelWasFinished(LevelFinishData levelFinishData)
        {
            // Read before QuitMatch3Level is called below.
            _finishedLevel = MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level();

            // In Infinity mode the level is not quit here and the challenge popup is not filled;
            // the steps after this block run in both modes.
            if (LevelLoadController.Match3Type != Match3Type.Infinity)
            {
                MonoSingleton<GameController>.Instance.DailyChallenges.OnLevelFinished();
                var window = UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup");
                window.m3TournamentPanel.SetData(levelFinishData, _finishedLevel);
                MonoSingleton<GameController>.Instance.CurrentMatch3Getter.QuitMatch3Level();
            }

            MonoSingleton<GameController>.Instance.CurrentMatch3Getter.Match3LevelStarted(false);
            MonoSingleton<StorageController>.Instance.SaveAll(true);
            PostTPoints();
            SessionAssistant.logic.AnalyticsCollector.OnLevelComplete();
            MonoSingleton<LevelLoadController>.Instance.OnLevelEnd(true);
        }

        public override void OnLevelWasFailed()
        {
            MonoSingleton<GameController>.Instance.DailyChallenges.OnLevelFailed();
            UISeqLevelOutOfMovesWindow _outOfMovesWindow = UIMainController.Instance.GetWindow<UISeqLevelOutOfMovesWindow>("SeqLevelOutOfMoves");
            // Only a CollectLevelLogic supplies collect progress and a fail count; for other logic
            // the window opens with the data it last received.
            if(levelLogic is CollectLevelLogic)
            {
                _outOfMovesWindow.SetData(levelLogic.CurrLevelId, (levelLogic as CollectLevelLogic).Collecting, (levelLogic as CollectLevelLogic).FailsCount);

            }
            _outOfMovesWindow.OpenWindow();
        }
    }
}
