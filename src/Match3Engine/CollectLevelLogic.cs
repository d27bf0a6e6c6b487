/*
 * Tracks a match-3 level's collection goals and the HUD panel that shows them. Initialize turns
 * the level data's goals into progress entries sorted by priority, appends tasks queued through
 * AddCollectTask and adds one HUD slot for each. Collect counts a matched item at once in
 * collectedNow. A coroutine then flies a copy to its slot and raises collected after the flight,
 * so the HUD and IsComplete lag behind IsCompleteNow. SessionAssistant's processing counter stays
 * raised during each routine, and TryFinishLevel runs when the routine ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine 
{
	

	public class CollectLevelLogic : LevelLogic
	{
		/// <summary>
		/// Built by Initialize in priority order. When ids repeat, this order decides which entry
		/// Collect fills first.
		/// </summary>
		protected CollectLevelLogic.CollectingProgressData[] _collecting;
		/// <summary>
		/// Tasks queued by AddCollectTask, which the next Initialize appends and then empties.
		/// </summary>
		protected List<CollectLevelLogic.CollectingProgressData> _extraCollectList;
        
		/// <summary>
		/// Raised at the end of Initialize, once _collecting holds the new goals.
		/// </summary>
		public System.Action OnInitialized;

		/// <summary>
		/// One goal. collectedNow rises the moment an item is collected, and collected rises only
		/// once its fly animation ends and the HUD is updated, so collected never passes
		/// collectedNow.
		/// </summary>
		[Serializable]
		public class CollectingProgressData
		{
			public int id;
			public int collectedNow;
			public int collected;
			public int need;
			public int priority;

            public bool IsTargetComplete()
            {
                return collectedNow >= need;
            }
		}

		/// <summary>
		/// Assigning through this setter refreshes every HUD slot. Initialize writes the field
		/// directly and does not.
		/// </summary>
		public CollectingProgressData[] Collecting
		{
			get
			{
				return this._collecting;
			}
			set
			{
				this._collecting = value;
				UpdateCollectingDataInHUD();
			}
		}

		/// <summary>
		/// True only once every goal's animated count has reached need and all mini logics are
		/// done. An empty goal list leaves the result to the mini logics alone.
		/// </summary>
		public override bool IsComplete
		{
			get
			{
				for (int i = 0; i < this._collecting.Length; i++)
				{
					if (this._collecting[i].collected < this._collecting[i].need)
					{
						return false;
					}
				}
				return IsAllMiniLogicsComplete();
			}
		}

		/// <summary>
		/// Runs the same test on the instant counters, so it turns true as soon as the last item is
		/// matched, before any animation finishes.
		/// </summary>
		private bool IsCompleteNow
		{
			get
			{
				for (int i = 0; i < this._collecting.Length; i++)
				{
					if (this._collecting[i].collectedNow < this._collecting[i].need)
					{
						return false;
					}
				}
				return IsAllMiniLogicsComplete();
			}
		}

		/// <summary>
		/// Lists the ids of goals still short on collectedNow. With lowProbability, it keeps only
		/// those whose chip probability in ChipSet is under 100.
		/// </summary>
		public List<int> GetNeedCollectList(bool lowProbability = false)
		{
			List<int> list = new List<int>();
			if (lowProbability)
			{
				foreach(var data in _collecting)
				{
					if (data.collectedNow < data.need && ChipSet.GetChipProbability(data.id) < 100)
					{
						list.Add(data.id);
					}
				}
			}
			else
			{
				foreach(var data in _collecting)
				{
					if (data.collectedNow < data.need)
					{
						list.Add(data.id);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns each id from 0 to 6 that no unfinished goal is waiting for. For example, a
		/// single open goal with id 3 gives 0, 1, 2, 4, 5, 6.
		/// </summary>
		public List<int> GetNotCollectedList()
		{
			List<int> list = new List<int>();
			for (int i = 0; i < 7; i++)
			{
				bool flag = false;
                foreach(var data in _collecting)
				{
					if (i == data.id && data.collectedNow < data.need)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					list.Add(i);
				}
			}
			return list;
		}

		public override void Initialize(int levelNum, Match3Level.FieldData fd)
		{
			// Until the new list is assigned at the end, _collecting holds an empty array rather
			// than the previous level's goals.
			this._collecting = new CollectLevelLogic.CollectingProgressData[0];
			base.Initialize(levelNum, fd);
			List<CollectLevelLogic.CollectingProgressData> list = new List<CollectLevelLogic.CollectingProgressData>();
            Match3Level.Goal umbrellaGoal = fd.umbrellaGoal;
            if (umbrellaGoal != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = 56,
                    need = umbrellaGoal.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = umbrellaGoal.goalPriority
                });
            }
            Match3Level.Goal cellphoneGoal = fd.cellphoneGoal;
            if (cellphoneGoal != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = 57,
                    need = cellphoneGoal.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = cellphoneGoal.goalPriority
                });
            }
            if (fd.snailGoal != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = 50,
                    need = fd.snailGoal.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.snailGoal.goalPriority
                });
            }
            if (fd.turtleGoal != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = 52,
                    need = fd.turtleGoal.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.turtleGoal.goalPriority
                });
            }
            if (HasMiniLogic<LizardMiniLogic>())
            {
                list.Add(new CollectingProgressData
                {
                    id = 15,
                    need = fd.lizardSettings.squidLevelTarget,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.lizardSettings.goalPriority
                });
            }
            if (fd.jam != null)
            {
                int jamId = 8;
                list.Add(new CollectingProgressData()
                {
                    id = jamId,
                    need = fd.jam.total,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.jam.goalPriority
                });
            }
            if (fd.starGoal1 != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = fd.starGoal1.colorId,
                    need = fd.starGoal1.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.starGoal1.goalPriority
                });
            }
            if (fd.starGoal2 != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = fd.starGoal2.colorId,
                    need = fd.starGoal2.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.starGoal2.goalPriority
                });
            }
            if (fd.goal1 != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = fd.goal1.colorId,
                    need = fd.goal1.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.goal1.goalPriority
                });
            }
            if (fd.goal2 != null)
            {
                list.Add(new CollectingProgressData
                {
                    id = fd.goal2.colorId,
                    need = fd.goal2.count,
                    collected = 0,
                    collectedNow = 0,
                    priority = fd.goal2.goalPriority
                });
            }
			// Sorts highest priority first, so priorities 1, 3, 2 come out as 3, 2, 1. Extra tasks
			// are appended after sorting, so they always follow the level's own goals.
			list.Sort((CollectLevelLogic.CollectingProgressData x, CollectLevelLogic.CollectingProgressData y) => y.priority.CompareTo(x.priority));
			if (this._extraCollectList != null && this._extraCollectList.Count > 0)
			{
				list.AddRange(this._extraCollectList);
				this._extraCollectList.Clear();
			}
			// Collects ids that must not be replaced: any goal id up to 5, or 10, that is missing
			// from ChipSet. For a goal with id 29, it also adds every missing color listed by
			// ColorBottle chips on the field, without repeats.
			this._lockReplaceIds = new List<int>();
            foreach(var data in list)
			{
				if (data.id <= 5 || data.id == 10)
				{
					if (!ChipSet.HasChip(data.id))
					{
						this._lockReplaceIds.Add(data.id);
					}
				}
				if (data.id == 29)
				{
					List<ColorBottle> chips = MonoSingleton<FieldAssistant>.Instance.GetChips<ColorBottle>();
					for (int j = 0; j < chips.Count; j++)
					{
						for (int k = 0; k < chips[j].colorEnumeration.Length; k++)
						{
							int num2 = chips[j].colorEnumeration[k];
							if (!this._lockReplaceIds.Contains(num2) && !ChipSet.HasChip(num2))
							{
								this._lockReplaceIds.Add(num2);
							}
						}
					}
				}
            }
            for (int l = 0; l < list.Count; l++)
			{
				// Adds one HUD slot per goal, in the same order as _collecting.
				ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").AddSlotToCollectPanel(list[l].id, list[l].need);
			}
			this._collecting = list.ToArray();
            if (OnInitialized != null)
            {
                OnInitialized();
            }
		}

		/// <summary>
		/// Returns the first goal with this id, or null.
		/// </summary>
		public CollectingProgressData GetCollectingProgressData(int id)
		{
			for (int i = 0; i < this._collecting.Length; i++)
			{
				if (this._collecting[i].id == id)
				{
					return this._collecting[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Only queues the task; it takes effect on the next Initialize call.
		/// </summary>
		public void AddCollectTask(CollectLevelLogic.CollectingProgressData data)
		{
			if (this._extraCollectList == null)
			{
				this._extraCollectList = new List<CollectLevelLogic.CollectingProgressData>();
			}
			this._extraCollectList.Add(data);
		}

		/// <summary>
		/// Fills the first goal with this id that still has room. With need 3 and collectedNow 2,
		/// the item raises it to 3 and starts the animation, and a further item of that id skips
		/// that goal. Once IsCompleteNow turns true, input is locked. Items that no goal takes go
		/// to OnCollectItem, and the result is false when it is unset.
		/// </summary>
		public override bool Collect(CollectItemData data)
		{
            int i = 0;
            while (i < this._collecting.Length)
            {
                if (this._collecting[i].id == data.id && this._collecting[i].collectedNow < this._collecting[i].need)
                {
                    this._collecting[i].collectedNow++;
                    if (data.simple)
                    {
                        base.StartCoroutine(CollectChipSimpleRoutine(null, data.id, 1, 0.1f));
                    }
                    else
                    {
                        base.StartCoroutine(CollectChipRoutine(data));
                    }

                    if (!this.IsCompleteNow)
                    {
                        return true;
                    }
                    MonoSingleton<ControlAssistant>.Instance.LockInput();
                    return true;
                }
                else
                {
                    i++;
                }
            }
            return OnCollectItem != null && OnCollectItem(data);
		}

		private IEnumerator CollectChipRoutine(CollectItemData data)
		{
			// The processing counter stays raised until the animation and sound are done, and it
			// is lowered just before TryFinishLevel.
			MonoSingleton<SessionAssistant>.Instance.processing++;
			Vector3? slotPos = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetCollectPanelSlotPos(data.id);
			// Without a slot position, nothing flies and this routine does not advance collected.
			if (slotPos != null)
			{
				// Prefers the mechanic set's collect prefab; otherwise it uses a pooled copy of
				// the chip's sprite.
				GameObject flyChip = this.GetCollectItemFromMechSet(data.mechSettingsName);
				if (flyChip == null)
                {
                    flyChip = this.GetCollectItem(data.item);
                }
				flyChip.transform.position = data.bornPos;

                float animDuration = flyChip.GetComponent<FlyAnimation>().FlyTo(slotPos.Value, 1f, 1f, null);
                if (MonoSingleton<AudioAssistant>.HasInstance)
                {
                    MonoSingleton<AudioAssistant>.Instance.Shot("MatchFly", 0.4f);
                }

				// Waits for the counter update so that the sound and TryFinishLevel come after it.
				yield return base.StartCoroutine(this.AddCollectSlotValue(flyChip, data.id, 1, animDuration));
            }
			if (string.IsNullOrEmpty(data.onCollectSound))
			{
				MonoSingleton<AudioAssistant>.Instance.Shot("TilesCollected", 0f);
			}
			else
			{
				MonoSingleton<AudioAssistant>.Instance.Shot(data.onCollectSound, 0f);
			}
			MonoSingleton<SessionAssistant>.Instance.processing--;
            TryFinishLevel();
			yield break;
		}

		/// <summary>
		/// Raises sortingOrder by 100 on the chip's sprites, then copies the first one into a
		/// pooled object, so the copy draws above other chips. On despawn, the copy is destroyed
		/// and the object goes back to the pool.
		/// </summary>
		private GameObject GetCollectItem(Transform chip)
		{
			SpriteRenderer componentInChildren = chip.GetComponentInChildren<SpriteRenderer>();
			SpriteRenderer[] componentsInChildren = componentInChildren.GetComponentsInChildren<SpriteRenderer>();
			int num = 100;
			for (int i = 0; i < componentsInChildren.Length; i++)
            {
                SpriteRenderer spriteRenderer = componentsInChildren[i];
                spriteRenderer.sortingOrder += num;
            }

			EffectBase chipCopy = MonoSingleton<PoolManager>.Instance.CollectChip_Pool.GetObject();
			UnityEngine.Object.Instantiate<SpriteRenderer>(componentInChildren, chipCopy.transform);
			chipCopy.Spawn(null, chip.position);
			chipCopy.DespawnAction = delegate
			{
				if (chipCopy.transform.childCount > 0)
				{
					UnityEngine.Object.Destroy(chipCopy.transform.GetChild(0).gameObject);
				}
				MonoSingleton<PoolManager>.Instance.CollectChip_Pool.PutObject(chipCopy);
			};
			return chipCopy.gameObject;
		}

        /// <summary>
        /// Returns null when the set or its prefab is missing.
        /// </summary>
        private GameObject GetCollectItemFromMechSet(string mechSettingsName)
        {
            GameObject flyChip = null;
            MechanicSet set = MonoSingleton<MechanicsManager>.Instance.GetMechanicSetByName(LevelLoadController.Match3Type, mechSettingsName);
            if (set && set.collectPrefab)
            {
                flyChip = UnityEngine.Object.Instantiate(set.collectPrefab);
            }
            return flyChip;
        }

		/// <summary>
		/// Adds count to the first goal with slotId still behind its instant counter once delay has passed, then removes the flown
		/// object, despawning through the pool if it has IUnityPoolable.
		/// </summary>
		private IEnumerator AddCollectSlotValue(GameObject go, int slotId, int count, float delay)
		{
			yield return new WaitForSeconds(delay);
            foreach(var data in _collecting)
            {
                // Raises only a goal whose collected still trails collectedNow, so the shown count
                // never overshoots: collected 1 with collectedNow 2 becomes 2.
                if (data.id == slotId && data.collected < data.collectedNow)
                {
                    data.collected += count;
                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SetCollectPanelSlotData(slotId, data.collected, data.need, false);
                    if (go != null)
                    {
                        IUnityPoolable poolable = go.GetComponent<IUnityPoolable>();
                        if (poolable != null)
                        {
                            poolable.Despawn();
                        }
                        else
                        {
                            UnityEngine.Object.Destroy(go);
                        }
                    }
                    var slotInfo = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetCollectPanelSlot(slotId);
                    if (slotInfo != null)
                    {
                        slotInfo.PlayPulseAnimation();
                    }
                    break;
                }
            }
		}

		/// <summary>
		/// Used by Collect for simple items. After the delay, it raises collected on the first
		/// lagging goal with this id and plays the default sound, with no fly animation.
		/// </summary>
		private IEnumerator CollectChipSimpleRoutine(GameObject go, int slotId, int count, float delay)
		{
			MonoSingleton<SessionAssistant>.Instance.processing++;
			var wait = new WaitForSeconds(delay);
			yield return wait;
            foreach (var data in this._collecting)
            {
                if (data.id == slotId && data.collected < data.collectedNow)
                {
                    data.collected += count;
                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SetCollectPanelSlotData(slotId, data.collected, data.need, false);
                    if (go != null)
                    {
                        UnityEngine.Object.Destroy(go);
                    }
                    break;
                }
            }
            MonoSingleton<AudioAssistant>.Instance.Shot("TilesCollected", 0f);
			MonoSingleton<SessionAssistant>.Instance.processing--;
			TryFinishLevel();
		}

		/// <summary>
		/// Pushes each goal's collected and need values to its HUD slot.
		/// </summary>
		public void UpdateCollectingDataInHUD()
		{
            foreach (var data in _collecting)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SetCollectPanelSlotData(data.id, data.collected, data.need, false);
            }
		}

        private static System.Comparison<CollectingProgressData> cos;
    }
}
