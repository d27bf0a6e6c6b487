/*
 * Makes a special chip that, when activated, either strikes the chips with one id or places copies
 * of a bomb it was combined with on random slots. It then reports its own collect and destroys
 * itself. Activation starts only once SessionAssistant.EventCount differs from the value recorded
 * when the chip appeared. Each coroutine waits for CanIWait, raises the Animate and Matching
 * counters, plays lightning and defeat effects, runs ProcessMatch on the affected slots, lowers
 * the counters and ends in DestroyChip.
 */
namespace Match3Engine
{
    using global::Core.InputModule.GameHandlers;
    using Match3Engine.Core.Ability;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class Rainbow : Chip
    {
        /// <summary>
        /// Pause between successive targets in both activation routines, applied through wait_born.
        /// </summary>
        public float LightningBornDelay = 0.1f;
        /// <summary>
        /// Each lightning fades after this many seconds. The routines wait 0.1 s and then
        /// LightningLifeTime minus 0.1 s, so with the default of 1 the effects end about 1 s later.
        /// </summary>
        public float LightningLifeTime = 1f;
        public Color LightningColor = Color.white;

        /// <summary>
        /// Ids targeted by ActivateForChipsRoutine; each activation replaces it with a one-element
        /// list.
        /// </summary>
        private List<int> _actId;

        /// <summary>
        /// EventCount captured in Awake; both activation methods do nothing while the session's
        /// count still equals it.
        /// </summary>
        private int birth;

        /// <summary>
        /// Set by DestroyLikeBomb and reset in OnEnable. When true, the chip routine skips
        /// lightning and defeat effects and awards tournament points instead.
        /// </summary>
        private bool _destroyLikeBomb;

        public UnityEngine.Events.UnityAction OnRainbowDestroy;

        protected override void Awake()
        {
            base.Awake();
            birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.AppearClipName, 0);
        }

        private void OnEnable()
        {
            _destroyLikeBomb = false;
        }

        protected override void DestroyChip()
        {
            matching = false;
            base.DestroyChip();
            // The handler is cleared after it runs, so a later DestroyChip call does not fire it
            // again.
            if (OnRainbowDestroy != null)
            {
                OnRainbowDestroy();
                OnRainbowDestroy = null;
            }
        }

        public void ActivateForChipsById(int id)
        {
            if (destroing) return;

            if (birth != MonoSingleton<SessionAssistant>.Instance.EventCount)
            {
                _actId = new List<int>() { id };
                StartCoroutine(ActivateForChipsRoutine());
            }
        }

        public void ActivateForBomb(Bomb bomb)
        {
            if (destroing) return;
            if (birth != MonoSingleton<SessionAssistant>.Instance.EventCount)
            {
                _actId = new List<int>() { bomb.id };
                StartCoroutine(ActivateForBombsRoutine(bomb));
            }
        }

		/// <summary>
		/// Spawns copies of the combined bomb on random eligible slots, links each one with
		/// lightning, plays defeat effects in angle order, then releases the bombs through
		/// ProcessMatch in batches.
		/// </summary>
		IEnumerator ActivateForBombsRoutine(Bomb bomb)
		{
            // Swapping is locked before the wait, so the rainbow cannot be moved while CanIWait
            // keeps the routine idle.
            LockSwap = true;
            while (!MonoSingleton<SessionAssistant>.Instance.CanIWait())
            {
                yield return null;
            }
			destroing = true;
			matching = true;
			// These increments are undone by the inc: -1 calls after the effects; the two must
			// stay paired.
			MonoSingleton<SessionAssistant>.Instance.Animate(inc: 1);
			MonoSingleton<SessionAssistant>.Instance.Matching(inc: 1);

			int rand = bomb.mixBombRange.GetRandom();

			var bombList = new List<Chip>() { bomb };
			var targetSlotlist = MonoSingleton<FieldAssistant>.Instance.GetSlotlist(MonoSingleton<FieldAssistant>.Instance.allSlots,
				x => SessionAssistant.logic.RandomSlotForBombCondition(x));
			// The bomb count is the random roll capped by the number of eligible slots; for
			// example, a roll of 4 with 3 eligible slots places 3 bombs.
			int targetsCount = rand < targetSlotlist.Count ? rand : targetSlotlist.Count;

			Bomb spawnBomb = null;
			Slot destinationSlot = null;

			for (int i = 0; i < targetsCount; i++)
			{
				int randIndex = UnityEngine.Random.Range(0, targetSlotlist.Count);
				destinationSlot = targetSlotlist[randIndex];

				if (destinationSlot.GetChip() != null)
				{
					destinationSlot.GetChip().HideChip();
				}

				if (bomb is BombRocket)
				{
					BombRocket bRocket = MonoSingleton<FieldAssistant>.Instance.GetNewChip<BombRocket>("Bomb_Rocket", destinationSlot);
					bRocket.Initialize((bomb as BombRocket).rocketCount);
					spawnBomb = bRocket;
				}
				else
				{
					// A source bomb with id 27 spawns "Bomb_R5". Other bombs use the prefab named
					// after their own Radius, such as "Bomb_R2" for radius 2.
					if (bomb.id == 27)
					{
						spawnBomb = MonoSingleton<FieldAssistant>.Instance.GetNewChip<Bomb>("Bomb_R" + 5, destinationSlot);
					}
					else
					{
						spawnBomb = MonoSingleton<FieldAssistant>.Instance.GetNewChip<Bomb>("Bomb_R" + bomb.Radius, destinationSlot);
					}
				}

				if (spawnBomb != null)
				{
					// A radius-0 bomb gets ChangeLineExplosion(0) on a 50% roll.
					if (spawnBomb.Radius == 0)
					{
						int r = UnityEngine.Random.Range(0, 2);
						if (r == 1)
						{
							spawnBomb.ChangeLineExplosion(0);
						}
					}

					// Spawned bombs start with zero energy and locked swapping; the release loop
					// at the end unlocks them.
					spawnBomb.Energy = 0;
					spawnBomb.LockSwap = true;
					bombList.Add(spawnBomb);
					SmoothLightning lightning = MonoSingleton<PoolManager>.Instance.RainbowLightning_Pool.GetObject().Spawn(null, _tr.position, spawnBomb.transform.position);
                    // Without a lightning object, this iteration skips the highlight, the 0.1 s
                    // pause and the RemoveAt below.
                    if (!(bool)lightning)
                    {
                        continue;
                    }
                    lightning.Invoke("FadeOut", LightningLifeTime);
                    spawnBomb.DoHighlight(true);

					yield return new WaitForSeconds(0.1f);
				}

				targetSlotlist.RemoveAt(randIndex);
			}
			// Advancing EventCount makes rainbows whose birth equals the previous count eligible
			// to activate.
			MonoSingleton<SessionAssistant>.Instance.EventCount++;
			int sx = parentSlot.x;
			int sy = parentSlot.y;
            WaitForSeconds wait_sound = new WaitForSeconds(0.1f);
            WaitForSeconds wait_fade = new WaitForSeconds(LightningLifeTime - 0.1f);
            WaitForSeconds wait_born = new WaitForSeconds(LightningBornDelay);
            List<EffectBase> defeatList = new List<EffectBase>();

			bombList.RemoveAll(x => x == null || x.parentSlot == null);

			// Sorts by unsigned angle from straight up around the rainbow, largest first: a bomb
			// directly below (180°) precedes one directly above (0°). Left and right mirror
			// positions tie, and the int cast treats differences under one degree as equal.
			bombList.Sort((a, b) =>
			{
                return (int)(Vector2.Angle(Vector2.up, new Vector2(b.X - sx, b.Y - sy)) -
                    Vector2.Angle(Vector2.up, new Vector2(a.X - sx, a.Y - sy)));

			});

			MonoSingleton<AudioAssistant>.Instance.Shot("CollectTiles", 0f);
			GetComponent<Animator>().SetBool("rotate", true);

			foreach (var chip in bombList)
			{
				if (chip == null) continue;
                defeatList.Add(MonoSingleton<PoolManager>.Instance.RainbowChipsDefeatEffect_Pool.GetObject().Spawn(null, chip.transform.position));
				var anim = chip.GetAnimation();
				if (anim)
				{
					chip.ForceFinishAnimation();
					chip.PlayAnimation("Defeat", false);
				}

				yield return wait_born;
			}

            MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("Rainbow", _tr.position);

            SessionAssistant.logic.CollectEnergy(1, this);
			SessionAssistant.logic.Collect(new CollectItemData()
			{
				id = 25,
				mechSettingsName = "Rainbow",
				bornPos = _tr.position,
				item = _tr,
                simple = true
			});

            yield return wait_sound;

            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.CrushClipName, 0f);

            yield return wait_fade;

            foreach (var chip in defeatList)
            {
                chip.Despawn();
            }

            GetComponent<Animator>().SetBool("rotate", false);
			artRootComponent.GetRenders()[0].gameObject.SetActive(false);
			MonoSingleton<SessionAssistant>.Instance.Animate(inc: -1);
			MonoSingleton<SessionAssistant>.Instance.Matching(inc: -1);
			parentSlot.ProcessMatch(check: true, increment: false);
			ParentRemove();

			int waitCounter = 0;
			// The loop waits for CanIWait after every Count / 2 matched bombs. With 5 bombs the
			// limit is 2, so it pauses after the 2nd and 4th. With 1 bomb the limit is 0, so it
			// pauses on every pass.
			int waitCounterLimit = bombList.Count / 2;

            for (int i = 0; i < bombList.Count; i++)
			{
				if (bombList[i] != null && bombList[i].parentSlot)
				{
					bombList[i].LockSwap = false;
					bombList[i].parentSlot.ProcessMatch(true, false);
					bombList[i].DoHighlight(false);
					waitCounter++;
				}

				if (waitCounterLimit <= waitCounter)
				{
					waitCounter = 0;

                    while (!MonoSingleton<SessionAssistant>.Instance.CanIWait())
                    {
                        yield return null;
                    }
                }
			}

            DestroyChip();
        }

        IEnumerator ActivateForChipsRoutine()
        {
            // A rainbow already off the board is destroyed with no effects.
            if (parentSlot == null)
            {
                DestroyChip();
                yield break;
            }
            var parSl = parentSlot;
            // Marking the slot makes the target filter skip any chip on it. The mark is cleared
            // only after all targets have been processed.
            parSl.waitChip = true;
            LockSwap = true;

            while (!MonoSingleton<SessionAssistant>.Instance.CanIWait())
            {
                yield return 0;
            }
            destroing = true;

            MonoSingleton<SessionAssistant>.Instance.Animate(inc: 1);
            MonoSingleton<SessionAssistant>.Instance.Matching(inc: 1);

            // The slot is kept in s before ParentRemove; it is the origin for sorting and is
            // processed with the targets at the end.
            var s = parentSlot;
            matching = true;
            ParentRemove();

            GetComponent<Animator>().SetBool("rotate", true);

            int sx = s.x;
            int sy = s.y;

            WaitForSeconds wait_sound = new WaitForSeconds(0.1f);
            WaitForSeconds wait_fade = new WaitForSeconds(LightningLifeTime - 0.1f);
            WaitForSeconds wait_born = new WaitForSeconds(LightningBornDelay);

            Chip[] allChips = MonoSingleton<FieldAssistant>.Instance.allChips.ToArray();
            List<Slot> slotList = new List<Slot>();
            List<Slot> snailList = new List<Slot>();
            List<EffectBase> defeatList = new List<EffectBase>();
            Dictionary<Chip, string> prevAnims = new Dictionary<Chip, string>();
            // A chip becomes a target only if its id is in _actId, it has a slot, that slot is not
            // waiting, and the slot has no ability or one whose Priority is below 1.
            foreach (var chip in allChips)
            {
                if (chip == null) continue;
                if (!_actId.Contains(chip.id)) continue;
                var sl = chip.parentSlot;
                if (sl == null) continue;
                if (sl.waitChip) continue;

                Ability firstSlotAbility = sl.GetFirstSlotAbility(true);
                if (null == firstSlotAbility || firstSlotAbility.Priority < 1)
                {
                    slotList.Add(chip.parentSlot);
                }
            }
            
            slotList.Sort((a, b) =>
            {
                return (int)(Vector2.Angle(Vector2.up, new Vector2(b.x - sx, b.y - sy))
                        - Vector2.Angle(Vector2.up, new Vector2(a.x - sx, a.y - sy)));
            });
            MonoSingleton<AudioAssistant>.Instance.Shot("CollectTiles", 0f);
            // In bomb-like mode no effects play and no snails are triggered, but the targets are
            // still processed below.
            if (!_destroyLikeBomb)
            {
                for (int i = 0; i < slotList.Count; i++)
                {
                    Slot si = slotList[i];
                    defeatList.Add(MonoSingleton<PoolManager>.Instance.RainbowChipsDefeatEffect_Pool.GetObject().Spawn(null, si.transform.position));
                    var anim = (bool)si.GetChip() ? si.GetChip().GetAnimation() : null;
                    if (anim)
                    {
                        if (!prevAnims.ContainsKey(si.GetChip()))
                        {
                            // The animation playing before Defeat is remembered once per chip
                            // (null if none) so it can be restored afterwards.
                            prevAnims.Add(si.GetChip(), (anim.isPlaying) ? Utils.GetCurrAnimationName(anim) : null);
                        }
                        si.GetChip().PlayAnimation("Defeat", false);
                    }
                    SmoothLightning lightning = MonoSingleton<PoolManager>.Instance.RainbowLightning_Pool.GetObject().Spawn(null, _tr.position, si.transform.position);
                    if ((bool)(UnityEngine.Object)lightning)
                    {
                        lightning.Invoke("FadeOut", LightningLifeTime);

                        yield return wait_born;

                        // A chip still holding a Snail ability after the delay gets OnExplode, and
                        // its slot is then excluded from ProcessMatch.
                        if ((bool)si.GetChip())
                        {
                            var snailComp = si.GetChip().GetAbility<Snail>();
                            if (snailComp != null)
                            {
                                snailComp.OnExplode();
                                snailList.Add(si);
                            }
                        }
                    }
                }
            }

            if (snailList.Count > 0)
            {
                slotList.RemoveAll(x => snailList.Contains(x));
                snailList.Clear();
            }

            MonoSingleton<ContentAssistant>.Instance.PlayItemCrushEffect<EffectBase>("Rainbow", _tr.position);

            SessionAssistant.logic.CollectEnergy(1, this);
            SessionAssistant.logic.Collect(new CollectItemData()
            {
                id = 25,
                mechSettingsName = "Rainbow",
                bornPos = _tr.position,
                item = _tr,
                simple = true
            });

            yield return wait_sound;

            MonoSingleton<AudioAssistant>.Instance.Shot(AudioFXData.CrushClipName, 0f);

            yield return wait_fade;

            // The rainbow's old slot joins the targets only here, so it is processed without
            // lightning or a defeat effect.
            slotList.Add(s);
            for (int i = 0; i < defeatList.Count; i++)
            {
                defeatList[i].Despawn();
            }

            for (int i = 0; i < slotList.Count; i++)
            {
                slotList[i].ProcessMatch(true, false);
            }

            Vector3 oneVec = Vector3.one;

            // Surviving chips resume their earlier animation, or stop if none was playing, and
            // their scale returns to one.
            foreach (var kp in prevAnims)
            {
                if ((bool)kp.Key && !kp.Key.destroing)
                {
                    if (string.IsNullOrEmpty(kp.Value))
                    {
                        kp.Key.StopAnimation();
                    }
                    else
                    {
                        kp.Key.PlayAnimation(kp.Value, false);
                    }
                    kp.Key.transform.localScale = oneVec;
                }
            }

            parSl.waitChip = false;
            matching = false;

            // Only when the user is ready for tournaments: the points are multiplied by 1.5
            // (truncated) if isExplodeAnotherBomb is set and the logic isn't finished, then by 3
            // while the HUD X3 flag is on. For example, 101 becomes 151 and then 453. The X3 flag
            // is cleared after use.
            if (_destroyLikeBomb)
            {
                int scores = 0;
                if (MonoSingleton<GameController>.Instance.IsUserReadyForTournaments())
                {
                    scores = MonoSingleton<BoostManager>.Instance.GetExplosionPoints(BoostManager.ExplosionMixType.None, 4, SessionAssistant.logic.EndTPointsMultiplier);
                    FlyingElementAnimType flyingElementAnimType = FlyingElementAnimType.M3UpThenTarget;
                    if (isExplodeAnotherBomb && !SessionAssistant.logic.IsFinished)
                    {
                        scores = (int)(scores * 1.5f);
                    }
                    if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().IsX3ScoreActive)
                    {
                        scores *= 3;
                        flyingElementAnimType = FlyingElementAnimType.M3UpThenTargetX3;
                    }
                    SessionAssistant.logic.AddTournamentPoints(scores, _tr.position + new Vector3(0, 0, 90),
                        flyingElementAnimType);
                    isExplodeAnotherBomb = false;
                    if (ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().IsX3ScoreActive)
                    {
                        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().IsX3ScoreActive = false;
                        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ProcessX3TPoints(scores, 0.5f);
                    }
                }

                isExplodeAnotherBomb = false;
            }

            GetComponent<Animator>().SetBool("rotate", false);


            MonoSingleton<SessionAssistant>.Instance.Animate(inc: -1);
            MonoSingleton<SessionAssistant>.Instance.Matching(inc: -1);
            DestroyChip();
        }

        public void DestroyLikeBomb()
        {
            // The flag is set before the routine starts, which reads it, and the targets are chips
            // sharing this rainbow's own id.
            _destroyLikeBomb = true;
            ActivateForChipsById(this.id);
        }

		#region override

		protected override bool DoMatch()
		{
			return false;
		}

		protected override bool DoExplode()
		{
			return false;
		}

		protected override bool DoMatchNear(int nearId)
		{
			return false;
		}

		protected override bool DoClear()
		{
			// Raising every renderer's sortingOrder by 100 draws the rainbow above its neighbours
			// during activation.
			foreach (var renderer in artRootComponent.GetRenders()) {
				renderer.sortingOrder += 100;
			}

			// Counts field chips for each id from 0 to 6; all other ids are ignored.
			int[] count = new int[7];
			foreach (var ch in MonoSingleton<FieldAssistant>.Instance.allChips) {
				if (ch.id > -1 && ch.id < 7) {
					++count[ch.id];
				}
			}

			// Strict > keeps the lowest id on ties, so counts 3, 5, 5 give id 1. If no chip has an
			// id in range, id 0 is used.
			int maxI = 0, max = 0;
			for (int i = 0; i < count.Length; i++) {
				if (count[i] > max) {
					max = count[i];
					maxI = i;
				}
			}
			ActivateForChipsById(maxI);
			return true;
		}

		protected override void DoClick(IHandlerVisitor visitor)
        {
            // Clicks are forwarded only when the rainbow is not moving and sits exactly on its
            // slot's position.
            if (!move && parentSlot.transform.position == _tr.position)
                visitor.OnClick(this);
        }

        protected override void DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            if (!move)
            {
                visitor.OnSwap(this, swapSide);
            }
        }

		public override void OnHammerClick (HammerHandlerVisitor visitor)
		{
			// The hammer applies DoClear, so a hammered rainbow fires at the most common id.
			visitor.ApplyHammer (this, DoClear);
		}

        public override bool OnDefaultClick(Slot selected)
        {
            bool result = false;
            
            // Returns false when the selected slot holds a Juice or CraigsChestItem; those chips
            // return false from their own checks when a Rainbow is involved.
            if ( selected == null || ( ( selected.GetChip<Juice>() == null ) && ( selected.GetChip<CraigsChestItem>() == null ) ) )
            {
                result = true;
            }

            return result;
        }

        public override bool OnSwapBoosterSwap(Side swapSide)
        {
            bool result = true;
            
            Slot slot = parentSlot[swapSide];

            // The swap booster follows the same rule: a Juice or CraigsChestItem in the
            // neighbouring slot gives false.
            if ( slot && ( ( slot.GetChip<Juice>() != null ) || ( slot.GetChip<CraigsChestItem>() != null ) ) )
            {
                result = false;
            }

            return result;
        }

        #endregion
    }
}
