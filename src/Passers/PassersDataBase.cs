using System;
using UnityEngine;

namespace Passers
{
    /// <summary>
    /// Every passer's settings and the delay before the first ones spawn.
    /// </summary>
    [CreateAssetMenu(fileName = "PassersDataBase", menuName = "Scriptable Objects/Passers/PassersDataBase")]
    public class PassersDataBase : ScriptableObject
    {
        [Serializable]
        public class PassersWeightedCollection : WeightedCollection<PassersData>
        {
        }

        public PassersWeightedCollection data = new PassersWeightedCollection();
        public MinMaxValue delay;
    }
}
