/*
 * Holds the scene's list of tile prefabs and exposes it through a static Instance that Awake sets,
 * so callers depend on that Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace M3Creator {
    public class PrefabManager : MonoBehaviour {
        public List<BaseTile> prefs = new List<BaseTile>();

        private PrefabManager() {
        }

        public static PrefabManager Instance { get; private set; }

        private void Awake() {
            Instance = this;
        }

        public T GetPrefabByType<T>() where T : BaseTile {
            BaseTile findObj = prefs.Find(IsPrefabOfType<T>);
            if (findObj != null) {
                return findObj as T;
            }

            return null;
        }

        private static bool IsPrefabOfType<T>(BaseTile x) where T : BaseTile {
            // Matches the exact runtime type, not subclasses, so asking for BaseChip never returns
            // a CellphoneChip prefab. The first match in list order wins, and no match gives null.
            return x.GetType() == typeof(T);
        }
    }
}
