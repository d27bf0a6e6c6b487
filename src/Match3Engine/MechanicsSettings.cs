/*
 * ScriptableObject asset listing MechanicSet entries, looked up by mechId or by name. Both lookups
 * return null for a null or empty list; otherwise they return the first match from List.Find, or
 * null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    [CreateAssetMenu(fileName = "DefaultMechanicSO", menuName = "Scriptable Objects/Match3/Mechanic SO")]
    public class MechanicsSettings : ScriptableObject
    {
        public List<MechanicSet> mechanics;
        public MechanicSet GetMechanicSetById(int id)
        {
            if (mechanics == null || mechanics.Count < 1)
            {
                return null;
            }

            return mechanics.Find(x => x.mechId == id);
        }

        public MechanicSet GetMechanicSetByName(string mechanicName)
        {
            if (mechanics == null || mechanics.Count < 1)
            {
                return null;
            }

            return mechanics.Find(x => x.name == mechanicName);
        }
    }
}
