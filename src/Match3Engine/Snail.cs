/*
 * Lives in the field's item cache from Awake to OnDestroy. Each TryMove either collects the snail
 * for its goal when its slot has nothing below, or carries it onto the chip below, and an
 * explosion on its chip calls TryMove.
 */
using Match3Level;

namespace Match3Engine
{
    /// <summary>
    /// A snail riding a chip: each turn it crawls down onto the chip below; leaving the board at
    /// the bottom it counts for the snail goal (id 50).
    /// </summary>
    public class Snail : Core.Ability.Ability
    {
        private const int GoalId = 50;

        private void Awake()
        {
            FieldAssistant.Instance.CacheItem(this);
        }

        private void OnDestroy()
        {
            // The HasInstance check keeps a snail destroyed after the field singleton from
            // reaching for it.
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.RemoveCachedItem(this);
        }

        public void Initialize(CellData cell)
        {
            LockMatch = false;
            LockSwap = false;
        }

        public void TryMove()
        {
            var slot = GetSlot();
            if (!slot)
                return;

            var below = slot[Side.Bottom];
            if (!below)
            {
                SessionAssistant.logic.Collect(new CollectItemData { id = GoalId, mechSettingsName = "Snail", item = transform, bornPos = transform.position });
                DestroyAbility();
                return;
            }

            var chip = below.GetChip();
            // A chip below that already carries an ability blocks the crawl, as does a wall on the
            // slot's bottom side.
            if (!chip || chip.destroing || chip.GetFirstAbility() || slot.GetWall(Side.Bottom))
                return;

            // The snail leaves the chip it rides before it joins the chip below.
            GetRoot().RemoveAbility(this);
            chip.AddAbility(this, true);
        }

        public override bool OnMatch()
        {
            return false;
        }

        public override bool OnExplode()
        {
            TryMove();
            return false;
        }
    }
}
