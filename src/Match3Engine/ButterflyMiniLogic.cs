/*
 * Drives butterfly spawning and movement between player moves. Each Process call, unless a run is
 * already active or the butterfly goal is met, starts a coroutine that waits for the session to
 * settle and then advances two step counters. When the spawn counter reaches its delay, new
 * butterflies appear at a random point in the upper-right quarter of the screen and fly to allowed
 * chips. When the move counter reaches its delay, existing butterflies hop to other allowed chips.
 * Each spawn or move pass locks input and raises the session's processing and matching counts, and
 * FinishProcessing lowers them once no flight is pending.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine {
	public class ButterflyMiniLogic : LevelMiniLogic {
		/// <summary>
		/// Number of Process passes between butterfly moves, read from the field's butterfly
		/// settings.
		/// </summary>
		private int _moveStepDelay;
		private int _spawnStepDelay;
		/// <summary>
		/// Upper limit on butterflies present at once; spawning stops while the cached list holds
		/// this many.
		/// </summary>
		private int _maxOnFieldCount;
		
		/// <summary>
		/// Number of FlyTo flights still in progress, shared by spawn and move passes;
		/// FinishProcessing runs when it drops to zero.
		/// </summary>
		private int _flyToCounter;
		private int _moveStepDelayCounter;
		private int _spawnStepDelayCounter;
		
		/// <summary>
		/// Cached ButterflyAbility objects from FieldAssistant; its Count is treated as the number
		/// of butterflies currently on the field.
		/// </summary>
		private List<MonoBehaviour> _butterflylist;
		private MinMaxValueInt _butSpawnCount;
		
		
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_moveStepDelay = fd.butterflySettings.moveStepDelay;
			_spawnStepDelay = fd.butterflySettings.spawnStepDelay;
			_maxOnFieldCount = fd.butterflySettings.maxOnFieldCount;
			// spawnCount is either "min" or "min,max": "2" gives a range of 2 to 2, and "1,3"
			// gives min 1 and max 3. A non-numeric part makes int.Parse throw.
			string[] split = fd.butterflySettings.spawnCount.Split(',');
			_butSpawnCount.min = int.Parse(split[0]);
			_butSpawnCount.max = split.Length > 1 ? int.Parse(split[1]) : _butSpawnCount.min;
			_flyToCounter = 0;
			_spawnStepDelayCounter = 0;
			_moveStepDelayCounter = 0;
			_butterflylist = MonoSingleton<FieldAssistant>.Instance.ForceCachedItemsList(typeof(ButterflyAbility));
		}

		public override void ResetAll() {
			base.ResetAll();
			_flyToCounter = 0;
			_spawnStepDelayCounter = 0;
			_moveStepDelayCounter = 0;
		}

		public override void Process() {
			// The isWork guard keeps a second Processing coroutine from starting while one is
			// still running.
			if (isWork || IsComplete)
				return;
			
			isWork = true;
			StartCoroutine(Processing());
		}

		private IEnumerator Processing() {
			
			// Input stays locked until CanIWait holds both before and after a 0.2 second pause, so
			// the field has actually gone idle.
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

			MonoSingleton<ControlAssistant>.Instance.UnlockInput();
			
			// Both counters advance once per pass. With spawnStepDelay 3, a spawn happens on every
			// third pass and the counter then resets to 0.
			_spawnStepDelayCounter++;
			_moveStepDelayCounter++;
			
			if (_spawnStepDelay <= _spawnStepDelayCounter) {
				_spawnStepDelayCounter = 0;
				SpawnButterflies();
			}

			if (_moveStepDelay <= _moveStepDelayCounter) {
				_moveStepDelayCounter = 0;
				MoveButterflies();
			}

			// A counter at zero means its pass ran, and that pass clears isWork through
			// FinishProcessing. When neither pass ran, isWork is cleared here.
			if (_spawnStepDelayCounter != 0 && _moveStepDelayCounter != 0) {
				isWork = false;
			}
		}

		private void SpawnButterflies() {
			MonoSingleton<ControlAssistant>.Instance.LockInput();
			// Paired with the decrement and Matching(-1) in FinishProcessing.
			MonoSingleton<SessionAssistant>.Instance.processing++;
			MonoSingleton<SessionAssistant>.Instance.Matching(1);
			var count = _butSpawnCount.GetRandom();
			// Progress for collecting target 302. When it is null there is no such target, and
			// spawning is limited only by the field cap.
			var needProgressData = SessionAssistant.logic.GetCollectingProgressData(302);
			for (var i = 0; i < count; i++) {
				// Butterflies already on the field count as pending collection. For example, need
				// 10, collected 6 and 3 present gives 1, so one more may appear.
				bool needMore = needProgressData == null || needProgressData.need - needProgressData.collectedNow - _butterflylist.Count > 0;
				if (_butterflylist.Count < _maxOnFieldCount && needMore) {
					Vector3 position = GetSpawnPosition();
					// The random slot must pass AllowedPredicate. A null result skips this spawn.
					var slot = MonoSingleton<FieldAssistant>.Instance.GetRandomSlot(null, (x) => AllowedPredicate(x));
					if (slot) {
						var butterfly = MonoSingleton<FieldAssistant>.Instance.GetNewAbility<ButterflyAbility>("Butterfly", slot.GetChip());
						butterfly.transform.position = position;
						// A new butterfly flies in only when no move pass is due in this same
						// step. Otherwise no flight starts here and flyToCounter is not raised.
						if (_moveStepDelay > _moveStepDelayCounter) {
							_flyToCounter++;
							butterfly.FlyTo(slot.transform.position, OnDestinationFlySuccess);
						}
					}
				}
			}
			// With nothing in flight, the pass finishes at once.
			if (_flyToCounter <= 0) {
				FinishProcessing();
			}
		}

		private void MoveButterflies() {
			MonoSingleton<ControlAssistant>.Instance.LockInput();
			MonoSingleton<SessionAssistant>.Instance.processing++;
			MonoSingleton<SessionAssistant>.Instance.Matching(1);
			var foundSlots = GetSlotlist();
			// Moves at most as many butterflies as there are allowed slots. Each chosen slot is
			// removed from the list, so no two butterflies share a target.
			var maxBut = Mathf.Min(foundSlots.Count, _butterflylist.Count);
			for (var i = 0; i < maxBut; i++) {
				var randIndex = UnityEngine.Random.Range(0, foundSlots.Count);
				var slot = foundSlots[randIndex];
				foundSlots.RemoveAt(randIndex);
				// Butterflies are taken from the cached list in index order, while their target
				// slots are picked at random.
				var butterfly = (ButterflyAbility) _butterflylist[i];
				var position = butterfly.transform.position;
				// A butterfly with no root chip is skipped and adds nothing to flyToCounter.
				if (butterfly.GetRoot() == null) {
					if (ResourceManager.GetGeneralSettings().DebugMode)
						UnityEngine.Debug.LogError("emptyRoot");
					continue;
				}

				// The position is saved before the butterfly moves from its old chip to the target
				// chip, then written back, so the flight starts from where it was.
				butterfly.GetRoot().RemoveAbility(butterfly);
				slot.GetChip().AddAbility(butterfly, true);
				butterfly.transform.position = position;
				butterfly.FlyTo(slot.transform.position, OnDestinationFlySuccess);
				_flyToCounter++;
			}

			if (_flyToCounter <= 0) {
				FinishProcessing();
			}
		}

		/// <summary>
		/// Called when each flight lands. The last landing finishes the pass.
		/// </summary>
		private void OnDestinationFlySuccess(ButterflyAbility butterfly) {
			if (--_flyToCounter <= 0) {
				FinishProcessing();
			}
		}

		private void FinishProcessing() {
			isWork = false;
			MonoSingleton<SessionAssistant>.Instance.processing--;
			MonoSingleton<SessionAssistant>.Instance.Matching(-1);
			MonoSingleton<ControlAssistant>.Instance.UnlockInput();
		}
		
		#endregion

		#region Helpers
		
		private Vector3 GetSpawnPosition() {
			// Picks a pixel in the upper-right quarter of the screen, using an integer
			// Random.Range whose maximum is excluded. A width of 1080 gives x from 540 to 1079.
			// The point is then mapped through the main camera.
			var x = UnityEngine.Random.Range(Screen.width / 2, Screen.width);
			var y = UnityEngine.Random.Range(Screen.height / 2, Screen.height);
			return Camera.main.ScreenToWorldPoint(new Vector3(x, y));
		}

		private List<Slot> GetSlotlist() {
			return MonoSingleton<FieldAssistant>.Instance.GetSlotlist(MonoSingleton<FieldAssistant>.Instance.allSlots, (slot) => AllowedPredicate(slot));
		}

		/// <summary>
		/// A slot is allowed when it is not waiting for a chip, has no Portal or Transporter
		/// substrate, holds a chip, and that chip has no ability and is not in MechanicsAssistant's
		/// butterfly-blocked list.
		/// </summary>
		private bool AllowedPredicate(Slot slot) {
			return !slot.waitChip
					&& slot.GetSubstrate<Portal>() == null
					&& slot.GetSubstrate<Transporter>() == null
					&& slot.GetChip() != null
					&& !LockedChipPredicate(slot.GetChip());
		}

		private bool LockedChipPredicate(Chip chip) {
			return chip.GetFirstAbility() != null || MonoSingleton<MechanicsAssistant>.Instance.IsElementBlocked(chip.GetType(), MonoSingleton<MechanicsAssistant>.Instance.butterflyBlockedChips);
		}
		
		#endregion

		/// <summary>
		/// Complete when target 302 is met. Without that target, complete when the need-collect
		/// list is empty.
		/// </summary>
		public override bool IsComplete {
			get {
				var collectingData = SessionAssistant.logic.GetCollectingProgressData(302);
				if (collectingData == null)
					return SessionAssistant.logic.GetNeedCollectList(false).Count <= 0;
				
				return collectingData.IsTargetComplete();
			}
		}
	}
}
