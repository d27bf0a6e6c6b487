/*
 * Shifts chips along transporter chains once per run. Initialize groups transporter substrates
 * into chains by trNum, each chain ordered by trId. A run locks input, waits for an idle session,
 * and stops if no moves remain or the level is complete. It then moves each transporter's chip
 * toward its Next, teleporting when the two are more than 1.5 units apart. After the longest
 * animation it clears the slots' waitChip flags and unlocks input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	public class TransporterMiniLogic : LevelMiniLogic
	{
		const float TELEPORT_MIN_DISTANCE = 1.5f; // (IN UNITS) maximum 1 slot distance between transporters

		List<List<Transporter>> _allTransporters;

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_complete = true;
			var transporters = MonoSingleton<FieldAssistant>.Instance.GetSubstrates<Transporter>();
			// Sorting by trNum and then trId makes equal trNum values adjacent, so each change in
			// trNum starts a new chain. For example, trNum 2, 1, 2 gives chains [1] and [2, 2].
			// The start value -100 only has to differ from the first trNum.
			transporters.Sort((a, b) => a.trNum != b.trNum ? a.trNum - b.trNum : a.trId - b.trId);
			_allTransporters = new List<List<Transporter>>();
			
			var prevTrNum = -100;
			for (int i = 0; i < transporters.Count; i++)
			{
				if (prevTrNum != transporters[i].trNum)
				{
					prevTrNum = transporters[i].trNum;
					_allTransporters.Add(new List<Transporter>());
				}
				_allTransporters[_allTransporters.Count - 1].Add(transporters[i]);
			}
		}

		public override void Process()
		{
			if (!isWork)
			{
				isWork = true;
				StartCoroutine(Move());
			}
		}

		private IEnumerator Move() {

			MonoSingleton<ControlAssistant>.Instance.LockInput();
			
			yield return new WaitForSeconds(0.2f);
			bool needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			while (needWait) {
				while (!MonoSingleton<SessionAssistant>.Instance.CanIWait()) {
					yield return 0;
				}
				yield return new WaitForSeconds(0.2f);
				needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait();
			}

			if (MonoSingleton<SessionAssistant>.Instance.MovesCount < 1 || SessionAssistant.logic.IsComplete) {
				isWork = false;
				yield break;
			}
				
			MonoSingleton<SessionAssistant>.Instance.Animate(1);
			Chip prevChip = null, chipToSet = null;
			Transporter tr = null;
			float workTime = 0;

			MonoSingleton<AudioAssistant>.Instance.Shot("TransporteMove", 0f);
			
			for (int i = 0; i < _allTransporters.Count; i++)
			{
				for (int j = 0; j < _allTransporters[i].Count; j++)
				{
					tr = _allTransporters[i][j];
					// waitChip stays true on every transporter slot until all animations end.
					tr.slot.waitChip = true;
					// The first transporter in a chain moves its own chip. Each later one moves
					// the chip read from its predecessor's Next before that predecessor moved, so
					// chips shift one step without being overwritten.
					chipToSet = j <= 0 ? tr.GetChip() : prevChip;
					prevChip = tr.Next.GetChip();
					if (CanTeleport(tr))
					{
						float t = tr.TeleportChip(chipToSet);
						if (t > workTime)
							workTime = t;
					}
					else
					{
						float t = tr.MoveChip(chipToSet);
						if (t > workTime)
							workTime = t;
					}
				}
			}

			// One wait for the longest move or teleport covers the whole step.
			yield return new WaitForSeconds(workTime);
			for (int i = 0; i < _allTransporters.Count; i++)
			{
				for (int j = 0; j < _allTransporters[i].Count; j++) {
					_allTransporters[i][j].slot.waitChip = false;
				}
			}
				
			MonoSingleton<SessionAssistant>.Instance.Animate(-1);
			MonoSingleton<ControlAssistant>.Instance.UnlockInput();
			isWork = false;
		}

		private bool CanTeleport(Transporter tr)
		{
			// Compares the world distance to Next with TELEPORT_MIN_DISTANCE. Anything beyond 1.5
			// units teleports instead of sliding.
			float distance = Vector3.Distance(tr.transform.position, tr.Next.transform.position);
			
			if (distance > TELEPORT_MIN_DISTANCE)
				return true;

			return false;
		}
	}
}
