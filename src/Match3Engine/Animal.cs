using System.Collections.Generic;

namespace Match3Engine
{
    /// <summary>
    /// An animal walking its road (the AnimalRoad substrates of its id, in road order): each hit
    /// next to it takes it one step on; at the road's end it is collected.
    /// </summary>
    public class Animal : ObstacleChip
    {
        public int animId;
        public bool isTarget;
        public List<AnimalRoad> road = new List<AnimalRoad>();

        private int _step;

        public void Initialize(int animalId, bool target)
        {
            animId = animalId;
            isTarget = target;
        }

        public void InitializeRoad()
        {
            road.Sort((a, b) => a.roadId.CompareTo(b.roadId));
            _step = road.FindIndex(r => r.slot == parentSlot);
        }

        protected override bool DoMatchNear(int nearId)
        {
            if (isTarget || destroing)
                return false;
            if (++_step >= road.Count)
                return Crush();

            var next = road[_step].slot;
            var other = next.GetChip();
            var from = parentSlot;
            if (other)
                other.ParentRemove();
            next.SetChip(this);
            if (other)
                from.SetChip(other);
            return true;
        }
    }
}
