/*
 * Each Process call that finds no run active starts a coroutine. The coroutine waits until the
 * session stays idle through a 0.2 second pause, then asks every main iceberg chip on the field to
 * try spawning ice. It clears isWork at the end so the next call can run.
 */
using System.Collections;
using System.Collections.Generic;

namespace Match3Engine {
	public class IcebergMiniLogic : LevelMiniLogic {
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_complete = true;
		}

		public override void Process() {
			if (!isWork) {
				isWork = true;
				StartCoroutine(SpawnIce());
			}
		}

		private IEnumerator SpawnIce() {
			yield return new UnityEngine.WaitForSeconds(0.2f);
			bool needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			while (needWait) {
				while (!MonoSingleton<SessionAssistant>.Instance.CanIWait()) {
					yield return 0;
				}

				yield return new UnityEngine.WaitForSeconds(0.2f);
				needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			}

			var icebergs = MonoSingleton<FieldAssistant>.Instance.GetChips<Iceberg>();
			if (icebergs != null && icebergs.Count > 0) {
				for (int i = 0; i < icebergs.Count; i++) {
					// Only chips flagged isMain try to spawn ice.
					if (icebergs[i].isMain) {
						icebergs[i].TrySpawnIce();
					}
				}
			}
			isWork = false;
		}
		#endregion
	}
}
