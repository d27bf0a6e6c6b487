/*
 * Base for level task handlers. Init stores the LevelLogic, and the event hooks do nothing unless
 * overridden. Handlers compare by Prior, and TryExitFromLevel only invokes the retry callback.
 */
namespace Match3Engine {
	public abstract class Match3TaskLogicHandler : IMatch3TaskLogicHandler, IEventHandler, System.IComparable<IMatch3TaskLogicHandler> {
		
		protected LevelLogic levelLogic;

		public virtual int Prior { get; set; }

		public virtual void Init(LevelLogic levelLogic) {
			this.levelLogic = levelLogic;
		}

		public virtual void OnFirstMove() {}

		public virtual void OnLevelWasFailed() { }

		public virtual void OnLevelWasFinished(LevelFinishData levelFinishData) { }

		/// <summary>
		/// Orders by ascending Prior: Prior 1 against 3 returns -1, so the lower value sorts first.
		/// </summary>
		public int CompareTo(IMatch3TaskLogicHandler other) {
			if (Prior > other.Prior)
				return +1;
			
			return Prior == other.Prior ? 0 : -1;
		}
		
		public virtual void OnSendRewardsBeforeConvert() { }

		public virtual void OnSendRewardsAfterConvert(int coinsCount) { }

		public void StartLevel() { }

		public void QuitLevel() {}

		public void TryExitFromLevel(System.Action tryAgainCallback, System.Action exitToMainScene) {
			tryAgainCallback?.Invoke();
		}

		public System.Collections.IEnumerator SetExtraBoosters() {
			yield break;
		}
	}
}
