using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>The art of one mechanic for one match-3 type: its effects by name and the piece that flies to the goal.</summary>
    [CreateAssetMenu(fileName = "MechanicSet", menuName = "Scriptable Objects/Match3/Mechanic Set")]
    public class MechanicSet : ScriptableObject
    {
        public int mechId;
        public GameObject collectPrefab;
        public List<EffectBase> effects = new List<EffectBase>();

        /// <summary>Plays the named effect at the position; it is removed when it has played.</summary>
        public T PlayEffect<T>(string effectName, Vector3 position) where T : EffectBase
        {
            var prefab = effects.Find(e => e && e.name == effectName);
            if (!prefab)
                return null;

            var effect = Instantiate(prefab);
            effect.Spawn(null, position);
            Destroy(effect.gameObject, effect.GetDuration());
            return effect as T;
        }
    }
}
