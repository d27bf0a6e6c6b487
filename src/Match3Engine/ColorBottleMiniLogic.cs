/*
 * Routes collected chips into color bottles. Initialize subscribes ChipCollectHandler to the
 * level's collect event. The handler claims an item when a bottle of its color still has room,
 * returns true, and flies a pooled copy of the chip from its birth position into that bottle,
 * which then fills by one. It returns false when no bottle takes the item. OnDestroy removes the
 * subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine {
	public class ColorBottleMiniLogic : LevelMiniLogic {
		
		List<MonoBehaviour> _cachedBottles = new List<MonoBehaviour>();
		#region LogicMethods

		public override void Initialize(Match3Level.FieldData fd) {
			base.Initialize(fd);
			_complete = true;
			SessionAssistant.logic.OnCollectItem += ChipCollectHandler;
			_cachedBottles = MonoSingleton<FieldAssistant>.Instance.ForceCachedItemsList(typeof(ColorBottle));
		}

		bool ChipCollectHandler(CollectItemData data) {
			if (_cachedBottles.Count > 0) {
				ColorBottle bottle;
				var acceptedBottles = new List<ColorBottle>();
				// Among non-full bottles of the item's color, the one with the largest Capacity
				// wins. One unit is reserved at once, so items collected before the flight ends
				// already see that bottle's reduced room.
				for (int i = _cachedBottles.Count - 1; i >= 0; --i) {
					bottle = _cachedBottles[i] as ColorBottle;
					if (bottle.ItSameColor(data.id) && !bottle.FullReserve) {
						acceptedBottles.Add(bottle);
					}
				}

				if (acceptedBottles.Count > 0) {
					acceptedBottles.Sort((a, b) => b.Capacity.CompareTo(a.Capacity));
					bottle = acceptedBottles[0];
					bottle.ReserveCapacity(1f);
					StartCoroutine(CollectChipRoutine(bottle, data));
					return true;
				}
			}
			return false;
		}

		IEnumerator CollectChipRoutine(ColorBottle bottle, CollectItemData data) {
			GameObject flyChip = null;
			// The copy comes from CollectChip_Pool. Its DespawnAction destroys the cloned sprite
			// child and returns it to the pool, and Destroy is used only when no IUnityPoolable is
			// found.
			flyChip = CopyChip(data.item);
			flyChip.transform.position = data.bornPos;
			var animDuration = flyChip.GetComponent<FlyAnimation>().FlyTo(bottle.transform.position, 1f, 1f, null);
			MonoSingleton<AudioAssistant>.Instance.Shot("MatchFly", 0.4f);
			yield return new WaitForSeconds(animDuration);

			IUnityPoolable p = flyChip.GetComponent<IUnityPoolable>();
			if (p != null) {
				p.Despawn();
			} else {
				Destroy(flyChip);
			}
			// The move sound plays only when the bottle is not already animating, so overlapping
			// fills do not repeat it.
			if (!bottle.Processing) {
				MonoSingleton<AudioAssistant>.Instance.Shot(bottle.AudioFXData.MoveClipName, 0f);
			}
			bottle.FillIn(1f);
			while (bottle.Processing) {
				yield return 0;
			}

			// With no moves left, the routine waits an extra 0.5 seconds and again until the
			// bottle finishes processing.
			if (SessionAssistant.logic.MovesCount == 0) {
				yield return new WaitForSeconds(0.5f);
				while (bottle.Processing) {
					yield return 0;
				}
			}
		}

		GameObject CopyChip(Transform chip) {
			var chipSpriteRenderer = chip.GetComponentInChildren<SpriteRenderer>();
			var chipCopy = MonoSingleton<PoolManager>.Instance.CollectChip_Pool.GetObject();
			// The source renderer's sortingOrder is raised by 100 before cloning, so the clone
			// draws above ordinary chips. The source keeps the raised value.
			chipSpriteRenderer.sortingOrder += 100;
			Instantiate(chipSpriteRenderer, chipCopy.transform);
			chipCopy.Spawn(null, chip.position);
			chipCopy.DespawnAction = ()=> {
				if (chipCopy.transform.childCount > 0)
					Destroy(chipCopy.transform.GetChild(0).gameObject);
				MonoSingleton<PoolManager>.Instance.CollectChip_Pool.PutObject(chipCopy);
			};
			return chipCopy.gameObject;
		}

		private void OnDestroy() {
			// Checks that the session singleton and its logic still exist, since either may
			// already be gone during teardown.
			if (MonoSingleton<SessionAssistant>.HasInstance && SessionAssistant.logic) {
				SessionAssistant.logic.OnCollectItem -= ChipCollectHandler;
			}
		}
		#endregion
	}
}
