using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A rocket: it blows up around itself like a small bomb and sends its rockets at the goal
    /// chips the level still needs (each rocket blows up where it lands). A mix adds rockets.
    /// </summary>
    public class BombRocket : Bomb
    {
        /// <summary>Slots a rocket must not aim at while a tutorial step runs (null when none).</summary>
        public static List<Slot> fueBlockedSlots;

        public int rocketCount = 1;

        public void Initialize(int rockets)
        {
            rocketCount = rockets;
        }

        protected override void GetExplosionSlots(List<BoostManager.SlotDistance> slots)
        {
            var fa = FieldAssistant.Instance;
            BoostManager.Instance.GetExplosionMapForBombRocket(X, Y, Radius, slots);
            var needed = SessionAssistant.logic.GetNeedCollectList();
            System.Predicate<Slot> free = s => s.GetChip() && !s.GetChip().destroing && s != parentSlot &&
                                               (fueBlockedSlots == null || !fueBlockedSlots.Contains(s));
            for (var i = 0; i < rocketCount; i++)
            {
                var target = fa.GetRandomSlot(null, s => free(s) && needed.Contains(s.GetChip().id)) ?? fa.GetRandomSlot(null, free);
                if (!target)
                    break;
                target = target.GetChip().GetSlotForBRocket() ?? target;
                var distance = Vector2.Distance(new Vector2(X, Y), new Vector2(target.x, target.y));
                slots.Add(new BoostManager.SlotDistance { slot = target, distance = distance, explosionType = BoostManager.ExplosionType.Radial });
            }
        }
    }
}
