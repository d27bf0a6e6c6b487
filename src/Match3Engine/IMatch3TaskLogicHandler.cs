using System;
using System.Collections;

namespace Match3Engine
{
    /// <summary>A rule set hooked to a match-3 level's start, moves, finish and failure.</summary>
    public interface IMatch3TaskLogicHandler : IEventHandler
    {
        int Prior { get; set; }
        void Init(LevelLogic levelLogic);
        void OnFirstMove();
        void OnLevelWasFinished(LevelFinishData levelFinishData);
        void OnLevelWasFailed();
        void OnSendRewardsBeforeConvert();
        void OnSendRewardsAfterConvert(int coinsCount);
        void StartLevel();
        void QuitLevel();
        void TryExitFromLevel(Action tryAgainCallback, Action exitToMainScene);
        IEnumerator SetExtraBoosters();
    }
}
