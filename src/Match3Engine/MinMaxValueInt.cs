/*
 * Serializable integer range whose GetRandom uses Unity's integer Random.Range, which excludes
 * max.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3Engine {
    [System.Serializable]
    public struct MinMaxValueInt {
        public int min;
        public int max;

        public MinMaxValueInt(int minValue, int maxValue) {
            this.min = minValue;
            this.max = maxValue;
        }

        public int GetRandom() {
            // A range of 2 to 5 yields 2, 3 or 4.
            return Random.Range(min, max);
        }
    }
}
