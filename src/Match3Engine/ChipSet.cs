using System.Collections.Generic;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The chips a level spawns, each with its weight (the "chance" of the level's fruit list;
    /// 100 is a plain berry's share). Berries are ids 0-5 and 10.
    /// </summary>
    public static class ChipSet
    {
        private static readonly Dictionary<int, int> _chances = new Dictionary<int, int>();

        /// <summary>Takes the level's fruit list; a fruit without a chance spawns with weight 100.</summary>
        public static void SetFruits(Fruits[] fruits)
        {
            _chances.Clear();
            foreach (var fruit in fruits ?? new Fruits[0])
            {
                int chance;
                _chances[fruit.num] = int.TryParse(fruit.chances, out chance) ? chance : 100;
            }
        }

        public static bool HasChip(int id)
        {
            return _chances.ContainsKey(id);
        }

        public static void AddChip(int id, int chance)
        {
            _chances[id] = chance;
        }

        public static void RemoveChip(int id)
        {
            _chances.Remove(id);
        }

        public static int GetChipProbability(int id)
        {
            return _chances.TryGetValue(id, out var chance) ? chance : 0;
        }

        /// <summary>A weighted random pick among the spawnable chips.</summary>
        public static int GetRandomChipId()
        {
            var total = 0;
            foreach (var chance in _chances.Values)
                total += chance;

            var roll = Random.Range(0, total);
            foreach (var pair in _chances)
            {
                if (roll < pair.Value)
                    return pair.Key;
                roll -= pair.Value;
            }

            return 0;
        }

        /// <summary>A random berry colour among the spawnable ones.</summary>
        public static int GetRandomColorId()
        {
            var colors = new List<int>();
            foreach (var id in _chances.Keys)
            {
                if (id <= Constants.BERRY_MAX_ID || id == 10)
                    colors.Add(id);
            }

            return colors.Count > 0 ? colors[Random.Range(0, colors.Count)] : 0;
        }

        public static int GetRandomLizardId()
        {
            return GetRandomColorId();
        }
    }
}
