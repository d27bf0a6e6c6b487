/*
 * Each Process call that finds no run active starts a coroutine. The coroutine waits until the
 * session stays idle through a 0.2 second pause, then calls TryCrush(false) on every main popcorn
 * bag on the field. It clears isWork so the next call can run.
 */
using System.Collections;
using System.Collections.Generic;

namespace Match3Engine {
	public class PopcornMiniLogic : LevelMiniLogic {
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_complete = true;
		}

		public override void Process() {
			if (!isWork) {
				isWork = true;
				StartCoroutine(SpawnPopcorn());
			}
		}

		private IEnumerator SpawnPopcorn() {
			yield return new UnityEngine.WaitForSeconds(0.2f);
			bool needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			while (needWait) {
				while (!MonoSingleton<SessionAssistant>.Instance.CanIWait()) {
					yield return 0;
				}
				yield return new UnityEngine.WaitForSeconds(0.2f);
				needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			}
			
			var popcornBoxes = MonoSingleton<FieldAssistant>.Instance.GetChips<PopcornBag>();
			if (popcornBoxes != null && popcornBoxes.Count > 0) {
				for (int i = 0; i < popcornBoxes.Count; i++) {
					// Only bags flagged isMain act, and each one acts once per run.
					if (popcornBoxes[i].isMain) {
						popcornBoxes[i].TryCrush(false);
					}
				}
			}
			isWork = false;
		}
		#endregion
	}
}
