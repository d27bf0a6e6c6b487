/*
 * Each Process call that finds no run active starts a coroutine. The coroutine waits until the
 * session stays idle through a 0.2 second pause, then calls TryMove on every snail FieldAssistant
 * returns, in list order. It clears isWork so the next call can run.
 */
using System.Collections;
using System.Collections.Generic;

namespace Match3Engine {
	public class SnailMiniLogic : LevelMiniLogic {
		
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_complete = true;
		}

		public override void Process() {
			if (!isWork) {
				isWork = true;
				StartCoroutine(Move());
			}
		}

		private IEnumerator Move() {

			yield return new UnityEngine.WaitForSeconds(0.2f);
			bool needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			while (needWait) {
				while (!MonoSingleton<SessionAssistant>.Instance.CanIWait()) {
					yield return 0;
				}

				yield return new UnityEngine.WaitForSeconds(0.2f);
				needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			}
			
			var allSnails = MonoSingleton<FieldAssistant>.Instance.GetItems<Snail>();
			// A null snail list means nothing moves this run.
			if (allSnails != null) {
				for (int i = 0; i < allSnails.Count; i++) {
					allSnails[i].TryMove();
				}
			}
			isWork = false;
		}
		#endregion
	}
}
