using System;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine.Abilities
{
    /// <summary>
    /// A butterfly sitting on a chip: when the chip is matched or blown up the butterfly is caught
    /// for the butterfly goal (id 302); each turn the mini logic flies it to another chip.
    /// </summary>
    public class ButterflyAbility : Core.Ability.Ability
    {
        private const int GoalId = 302;
        private const float FlyTime = 0.5f;

        private void Awake()
        {
            FieldAssistant.Instance.CacheItem(this);
            LockMatch = false;
            LockSwap = false;
            LockGravity = false;
        }

        private void OnDestroy()
        {
            if (FieldAssistant.HasInstance)
                FieldAssistant.Instance.RemoveCachedItem(this);
        }

        public void FlyTo(Vector3 position, Action<ButterflyAbility> onArrive)
        {
            transform.DOMove(position, FlyTime).OnComplete(() => onArrive?.Invoke(this));
        }

        private bool Catch()
        {
            SessionAssistant.logic.Collect(new CollectItemData { id = GoalId, mechSettingsName = "Butterfly", item = transform, bornPos = transform.position });
            var root = GetRoot();
            DestroyAbility();
            return root is Chip chip && chip.OnMatch();
        }

        public override bool OnMatch()
        {
            return Catch();
        }

        public override bool OnExplode()
        {
            return Catch();
        }
    }
}
