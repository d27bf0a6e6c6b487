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
            for (var i = 0; i < rocketCount; i++)
            {
                var target = fa.GetRandomSlot(null, s => s.GetChip() && !s.GetChip().destroing && needed.Contains(s.GetChip().id))
                             ?? fa.GetRandomSlot(null, s => s.GetChip() && !s.GetChip().destroing && s != parentSlot);
                if (!target)
                    break;
                target = target.GetChip().GetSlotForBRocket() ?? target;
                var distance = Vector2.Distance(new Vector2(X, Y), new Vector2(target.x, target.y));
                slots.Add(new BoostManager.SlotDistance { slot = target, distance = distance, explosionType = BoostManager.ExplosionType.Radial });
            }

        }
    }
}
