/*
 * Advances lizards after each move and keeps their number topped up. A run waits for transporters
 * and for an idle session, and stops if no moves remain or the level is complete. If any lizard
 * has no slot above it in its column, the level is failed with a dialog. Otherwise each lizard
 * steps one slot up where the slot and chip allow it. New lizards then spawn from holes, limited
 * by the field cap and by the remaining need for collecting target 15. MoveLizardsDown clears the
 * failure and pushes lizards downward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	public class LizardMiniLogic : LevelMiniLogic
	{
		/// <summary>
		/// Cap on lizards present at once. After ResetAll sets it to 0, the spawn count min(0 -
		/// onField, ...) can never be positive, so no spawns happen until Initialize runs again.
		/// </summary>
		int maxOnField;
		
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd)
		{
			base.Initialize(fd);
			_complete = true;
			maxOnField = fd.lizardSettings.maxOnField;
		}

		public override void ResetAll()
		{
			base.ResetAll();
			maxOnField = 0;
		}

		public override void Process()
		{
			// _failed blocks further runs after a run-away failure until MoveLizardsDown clears
			// it.
			if (isWork || _failed)
				return;
			
			isWork = true;
			StartCoroutine(MainRoutine());
		}
		
		private IEnumerator MainRoutine()
		{
			// wait for transporters to move
			yield return new WaitForSeconds(0.2f);
			if (SessionAssistant.logic.HasMiniLogic<TransporterMiniLogic>()) {
				var trLogic = SessionAssistant.logic.GetMiniLogic<TransporterMiniLogic>();
				while (trLogic.isWork) {
					yield return 0;
				}
			}
				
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

			// The run-away check comes before any lizard moves. Finding one pauses the session
			// instead of moving.
			if (HasCanRunAwayLizards()) {
				ForceFailLevel();
				isWork = false;
				yield break;
			}

			// Animate(1) is paired with Animate(-1) after the longest move has finished.
			MonoSingleton<SessionAssistant>.Instance.Animate(1);
			float workTime = 0;

			var lizardsOnField = MonoSingleton<FieldAssistant>.Instance.GetChips<Lizard>();
			foreach (var lizard in lizardsOnField) {
				// Lizards are skipped if they are being destroyed, have no slot, sit in a slot
				// waiting for a chip, or have a wall above them.
				if (lizard.destroing || lizard.parentSlot == null || lizard.parentSlot.waitChip) {
					continue;
				}
				if (lizard.parentSlot.GetWall(Side.Top)) { // check wall
					continue;
				}

				Slot topSlot = lizard.parentSlot[Side.Top];

				if (topSlot && !topSlot.LockSwap && !topSlot.waitChip && !MonoSingleton<FieldAssistant>.Instance.IsSlotLocked(topSlot, false)) {
					var topChip = topSlot.GetChip();
					if (topChip) {
						// check if top chip can swap or special for lizard
						if (topChip.LockSwap == false || topChip.GetFirstAbility<Ice>() || topChip.GetFirstAbility<Soil>() || topChip is Ground) {
							if (!topChip.destroing && !(topChip is Empty)) {
								if (!(topChip is Lizard)) {
									var t = lizard.MoveToSlot(topSlot);
									// workTime keeps the longest move duration, so the single wait
									// covers every lizard's move.
									if (t > workTime)
										workTime = t;
								}
							}
							else {
								var t = lizard.MoveToSlot(topSlot);
								if (t > workTime)
									workTime = t;
							}
						}
					}
				}
			}
				
			yield return new WaitForSeconds(workTime);
			MonoSingleton<SessionAssistant>.Instance.Animate(-1);

			if (MonoSingleton<SessionAssistant>.Instance.MovesCount > 0) {
				// wait until lizards move
				while (!MonoSingleton<SessionAssistant>.Instance.CanIWait()) {
					yield return 0;
				}

				// The spawn count is the smaller of the free room under the cap and the unmet need
				// minus lizards present. For example, cap 4 with 2 present, and need 10 with 7
				// collected, gives min(2, 1) = 1.
				var collectingData = SessionAssistant.logic.GetCollectingProgressData(15);
				lizardsOnField = MonoSingleton<FieldAssistant>.Instance.GetChips<Lizard>();
				int needLizards = Mathf.Min(maxOnField - lizardsOnField.Count,
					collectingData.need - collectingData.collectedNow - lizardsOnField.Count);
				
				if (needLizards > 0) {
					AddLizardOnField(needLizards);
				}
			}

			yield return 0;
			isWork = false;
		}
		
		#endregion

		#region Helpers

		/// <summary>
		/// A lizard can run away when the slot at y+1 is missing and no slot exists from y+2 up to
		/// FieldHeight in its column. For example, at y 7 with FieldHeight 8, a missing slot at 8
		/// and a start of 9, which is past 8, returns true.
		/// </summary>
		private bool HasCanRunAwayLizards() {
			var lizardsOnField = MonoSingleton<FieldAssistant>.Instance.GetChips<Lizard>();
			foreach (var lizard in lizardsOnField) {
				if (lizard.destroing || lizard.parentSlot == null) {
					continue;
				}

				var lizardSlot = lizard.parentSlot;
				var lizardTopSlot = MonoSingleton<FieldAssistant>.Instance.GetSlot(lizardSlot.x, lizardSlot.y + 1);
				if (lizardTopSlot) {
					continue;
				}
				if (lizardSlot.y + 2 <= MonoSingleton<FieldAssistant>.Instance.FieldHeight) {
					bool hasAnySlot = false;
					for (int i = lizardSlot.y + 2; i <= MonoSingleton<FieldAssistant>.Instance.FieldHeight; i++) {
						if (MonoSingleton<FieldAssistant>.Instance.GetSlot(lizardSlot.x, i)) {
							hasAnySlot = true;
							break;
						}
					}
					if (!hasAnySlot) {
						return true;
					}
				}
				else {
					return true;
				}
			}
			return false;
		}

		private void ForceFailLevel() {
			if (_failed)
				return;
			
			_failed = true;
			StartCoroutine(ForceFailLevelRoutine());
		}

		/// <summary>
		/// Pauses the session, then opens LizardRunAwayDialog after 0.5 seconds.
		/// </summary>
		private IEnumerator ForceFailLevelRoutine() {
			MonoSingleton<SessionAssistant>.Instance.PauseSession();
			yield return new WaitForSeconds(0.5f);
			ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("LizardRunAwayDialog", null);
		}

		/// <summary>
		/// Clears _failed so Process can run again. For each lizard it picks the farthest slot
		/// within steps below it that accepts a replaced chip and does not hold a chip still
		/// needed. Since the loop keeps the last match, with steps 3 and only y-1 and y-3
		/// qualifying, the lizard moves to y-3.
		/// </summary>
		public void MoveLizardsDown(int steps)
		{
			_failed = false;
			var needCollectIds = SessionAssistant.logic.GetNeedCollectList(true);
			var lizardsOnField = MonoSingleton<FieldAssistant>.Instance.GetChips<Lizard>();
			foreach (var lizard in lizardsOnField) {
				if (lizard.destroing || lizard.parentSlot == null) {
					continue;
				}
				var lizardSlot = lizard.parentSlot;
				Slot toMove = null;
				for (int i = 1; i <= steps; i++) {
					var slot = MonoSingleton<FieldAssistant>.Instance.GetSlot(lizardSlot.x, lizardSlot.y - i);
					if (slot && MonoSingleton<FieldAssistant>.Instance.CanReplaceChip(slot, true, false) && !needCollectIds.Contains(slot.GetChip().id)) {
						toMove = slot;
					}
				}

				if (toMove) {
					lizard.MoveToSlot(toMove);
				}
			}
		}

		/// <summary>
		/// Visits holes in random order, once each, because every pass removes a random entry.
		/// Holes not marked plus are used first, and plus holes only when still short. A hole is
		/// skipped when its chip locks replacement, is still needed for collection, or is a
		/// BerryWithStar.
		/// </summary>
		private void AddLizardOnField(int count) {
			var holeSubstrates = MonoSingleton<FieldAssistant>.Instance.GetSubstrates<LizardHole>();
			List<LizardHole> holesCopyList = new List<LizardHole>(holeSubstrates);
			var needCollectIds = SessionAssistant.logic.GetNeedCollectList(true);
			var holesToSpawn = new List<LizardHole>();
			for (int i = holesCopyList.Count - 1; i >= 0; i--) {
				int rand = Random.Range(0, holesCopyList.Count);
				var hole = holesCopyList[rand];
				
				var topChip = hole.slot.GetChip();
				holesCopyList.RemoveAt(rand);
				
				if (hole.plus) continue;
				if (topChip) {
					if (topChip.LockReplace) continue;
					if (needCollectIds.Contains(topChip.id)) continue;
					if (topChip is BerryWithStar) continue;
				}
				
				holesToSpawn.Add(hole);
				if (holesToSpawn.Count >= count)
					break;
			}
			if (holesToSpawn.Count < count) {
				holesCopyList.Clear();
				holesCopyList.AddRange(holeSubstrates);
				for (int i = holesCopyList.Count - 1; i >= 0; i--) {
					int rand = Random.Range(0, holesCopyList.Count);
					var hole = holesCopyList[rand];
				
					var topChip = hole.slot.GetChip();
					holesCopyList.RemoveAt(rand);
				
					if (!hole.plus) continue;
					if (topChip) {
						if (topChip.LockReplace) continue;
						if (needCollectIds.Contains(topChip.id)) continue;
						if (topChip is BerryWithStar) continue;
					}
				
					holesToSpawn.Add(hole);
					if (holesToSpawn.Count >= count)
						break;
				}
			}

			for (int i = 0; i < holesToSpawn.Count; i++) {
				var slot = holesToSpawn[i].slot;
				// A hole color of -1 means a random lizard color.
				int colorId = holesToSpawn[i].color != -1
					? holesToSpawn[i].color
					: ChipSet.GetRandomLizardId();
				// Any chip already in the slot is hidden before the lizard chip is created there.
				if (slot.GetChip()) {
					slot.GetChip().HideChip();
				}
				MonoSingleton<FieldAssistant>.Instance.GetNewChip<Lizard>("Lizard" + colorId, slot);
			}
		}
		#endregion
	}
}
