/*
 * Loads board prefabs from Resources on demand and keeps them by name. GetPrefab looks first in
 * the folder for the current Match3Type, then in the shared folder. GetItem instantiates a prefab
 * and names the instance after it. PlayItemCrushEffect spawns the "_Crush" prefab and destroys it
 * when the effect is over. UpdateContent switches the type and clears the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The board's prefabs by name (Resources/Match3/Content, or Content/&lt;type&gt; for another
    /// match-3 type, falling back to the default ones): it makes slots, chips, layers and effects.
    /// </summary>
    public class ContentAssistant : MonoSingleton<ContentAssistant>
    {
        private const string ContentPath = "Match3/Content/";

        public Dictionary<string, GameObject> content = new Dictionary<string, GameObject>();

        private Match3Type _type = Match3Type.Default;

        public void UpdateContent(Match3Type type)
        {
            // The same type with a filled cache keeps that cache; any other case clears it, so
            // prefabs are loaded again from the new type's folder.
            if (type == _type && content.Count > 0)
                return;
            _type = type;
            content.Clear();
        }

        private GameObject GetPrefab(string itemName)
        {
            if (!content.TryGetValue(itemName, out var prefab))
            {
                // For example, with Infinity and "Chip", it tries "Match3/Content/Infinity/Chip"
                // and then "Match3/Content/Chip".
                if (_type != Match3Type.Default)
                    prefab = Resources.Load<GameObject>(ContentPath + _type + "/" + itemName);
                if (!prefab)
                    prefab = Resources.Load<GameObject>(ContentPath + itemName);
                // A prefab that is not found is not cached, so it is looked up again on every
                // later request.
                if (!prefab)
                    return null;
                content[itemName] = prefab;
                // Tile sounds are reloaded each time a new prefab enters the cache.
                AudioAssistant.Instance.LoadTilesSounds();
            }

            return prefab;
        }

        public T GetItem<T>(string itemName) where T : Component
        {
            var prefab = GetPrefab(itemName);
            if (!prefab)
            {
                Debug.LogError("[ContentAssistant] No match-3 prefab " + itemName);
                return null;
            }

            var item = Instantiate(prefab);
            // Replaces the name Unity gives the clone, so the instance's name matches the prefab
            // key that the crush-effect lookup uses.
            item.name = itemName;
            return item.GetComponent<T>();
        }

        /// <summary>Plays the crush effect of an item ("&lt;name&gt;_Crush") where it was.</summary>
        public T PlayItemCrushEffect<T>(string itemName, Vector3 position) where T : EffectBase
        {
            var prefab = GetPrefab(itemName + "_Crush");
            if (!prefab)
                return null;

            var effect = Instantiate(prefab).GetComponent<T>();
            effect.Spawn(null, position);
            // The effect object removes itself after its own duration.
            Destroy(effect.gameObject, effect.GetDuration());
            return effect;
        }
    }
}
