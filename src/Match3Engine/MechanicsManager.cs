/*
 * Loads the MechanicsSettings asset for each Match3Type once and keeps it, then asks that asset
 * for a set by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>Finds a mechanic's art set for a match-3 type (Resources/Match3/Mechanics/&lt;type&gt;).</summary>
    public class MechanicsManager : MonoSingleton<MechanicsManager>
    {
        private readonly Dictionary<Match3Type, MechanicsSettings> _settings = new Dictionary<Match3Type, MechanicsSettings>();

        public MechanicSet GetMechanicSetByName(Match3Type type, string mechanicName)
        {
            if (!_settings.TryGetValue(type, out var settings))
                _settings[type] = settings = Resources.Load<MechanicsSettings>("Match3/Mechanics/" + type);
            return settings ? settings.GetMechanicSetByName(mechanicName) : null;
        }
    }
}
