/*
 * A chip that takes in colour instead of being crushed. Its capacity, reserve and filling are all
 * passed to a child LiquidBottle, found once and then kept. Awake caches the bottle on the field
 * and subscribes to the bottle's OnFilled event. When the bottle fills, the chip collects once for
 * goal 29 and destroys itself. Because match, explode and clear return false, nothing else can
 * remove it from the board.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A bottle on the board that takes matched pieces of its colours (ColorBottleMiniLogic
    /// sends them); full, it counts for the bottle goal (id 29) and is gone.
    /// </summary>
    public class ColorBottle : Chip, ILiquidBottle
    {
        private const int GoalId = 29;

        public int[] colorEnumeration = new int[0];

        private LiquidBottle _bottle;

        /// <summary>
        /// The child is searched for only until it has been found once.
        /// </summary>
        private LiquidBottle Bottle => _bottle ? _bottle : (_bottle = GetComponentInChildren<LiquidBottle>());

        public float Capacity
        {
            get => Bottle.Capacity;
            set => Bottle.Capacity = value;
        }

        public bool FullReserve => Bottle.FullReserve;
        public bool Processing => Bottle.Processing;

        protected override void Awake()
        {
            base.Awake();
            FieldAssistant.Instance.CacheItem(this);
            Bottle.OnFilled += OnFilled;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.RemoveCachedItem(this);
        }

        /// <summary>cbId lists the accepted colours, e.g. "0,3" or "03".</summary>
        public void Initialize(int capacity, string cbId)
        {
            var colors = new List<int>();
            // Each digit is one colour, so "0,3" and "03" both give [0, 3], and "12" gives [1, 2];
            // other characters are skipped, and a null string throws here.
            foreach (var c in cbId)
            {
                if (char.IsDigit(c))
                    colors.Add(c - '0');
            }

            OldCompabilityInitialize(capacity, colors.ToArray());
        }

        public void OldCompabilityInitialize(int capacity, int[] colors)
        {
            Capacity = capacity;
            // A null array becomes an empty one, so ItSameColor is then false for every chip.
            colorEnumeration = colors ?? new int[0];
        }

        public bool ItSameColor(int chipId)
        {
            return System.Array.IndexOf(colorEnumeration, chipId) >= 0;
        }

        public void ReserveCapacity(float amount)
        {
            Bottle.ReserveCapacity(amount);
        }

        public void FillIn(float amount)
        {
            Bottle.FillIn(amount);
        }

        private void OnFilled(LiquidBottle bottle)
        {
            // If OnFilled fires again, this guard stops the goal from being counted twice.
            if (destroing)
                return;
            destroing = true;
            SessionAssistant.logic.Collect(new CollectItemData
                { id = GoalId, mechSettingsName = "ColorBottle", item = transform, bornPos = transform.position });
            DestroyChip();
        }

        /// <summary>
        /// Bottles ignore matches, explosions and clears; only filling removes them.
        /// </summary>
        protected override bool DoMatch()
        {
            return false;
        }

        protected override bool DoExplode()
        {
            return false;
        }

        protected override bool DoClear()
        {
            return false;
        }
    }
}
