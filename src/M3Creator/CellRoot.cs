/*
 * Gives cells and chips a dictionary of abilities keyed by ability id, with one entry per id.
 * AddAbility either clones a palette ability onto this root or, for an id already present, raises
 * that entry's level. SubstractAbility lowers the last-listed ability and destroys it once its
 * level reaches zero, while ClearAllAbilities destroys every entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
    public class CellRoot : BaseTile {
        public Transform abilitiesRoot;

        public Dictionary<int, BaseAbility> abilities = new Dictionary<int, BaseAbility>();

        public BaseAbility AddAbility(BaseAbility bAb) {
            if (!abilities.ContainsKey(bAb.id)) {
                BaseAbility tile = Object.Instantiate(PrefabManager.Instance.GetPrefabByType<BaseAbility>());

                BaseAbility res = tile.gameObject.AddComponent(bAb.GetType()) as BaseAbility;
                res.artRoot = tile.artRoot;
                Object.Destroy(tile);

                res.name = "Ability_" + bAb.id;
                RectTransform rect = res.GetComponent<RectTransform>();
                rect.SetParent(abilitiesRoot);
                rect.anchoredPosition = Vector3.zero;
                rect.localScale = Vector3.one;

                res.id = bAb.id;
                // maxLevel is copied before SetLevel so the source level is clamped against the
                // right cap. The attributes are also set first so SetLevel can write the level
                // into attribute 0.
                res.maxLevel = bAb.maxLevel;
                XmlAddAttribute[] attributes = new XmlAddAttribute[bAb.attributes.Length];
                for (int i = 0; i < attributes.Length; i++) {
                    attributes[i] = bAb.attributes[i];
                }

                res.attributes = attributes;
                res.SetLevel(bAb.level);

                abilities.Add(res.id, res);

                // Images
                var artRootOriginal = bAb.artRoot;
                var images = artRootOriginal.imgs;
                res.artRoot.imgs = new Image[images.Length];
                for (int i = 0; i < images.Length; i++) {
                    Image iob = Object.Instantiate(images[i]);
                    RectTransform irect = iob.GetComponent<RectTransform>();
                    irect.SetParent(res.artRoot.GetComponent<RectTransform>());
                    irect.localPosition = images[i].transform.localPosition;
                    irect.localScale = Vector3.one;
                    res.artRoot.imgs[i] = iob;
                }

                // SetSprite runs only after the images exist, since it toggles them by index.
                res.SetSprite();
                res.Initialize();
                return res;
            }

            // For an existing id, TryAddLevel adds one up to maxLevel; e.g. level 2 with maxLevel
            // 3 becomes 3, and a further add stays at 3.
            abilities[bAb.id].TryAddLevel();
            return abilities[bAb.id];
        }

        public BaseAbility GetAbilityById(int id) {
            if (abilities.ContainsKey(id)) {
                return abilities[id];
            }

            return null;
        }

        // Очистка UI
        public void ClearAllAbilities() {
            // The keys are copied to a list first, and the dictionary is cleared after the loop
            // rather than changed inside it.
            List<int> keys = abilities.Keys.ToList();
            for (int i = 0; i < keys.Count; i++) {
                Object.Destroy(abilities[keys[i]].gameObject);
            }

            abilities.Clear();
        }

        public void SubstractAbility() {
            // Takes the last key in the dictionary's enumeration order. An empty dictionary makes
            // this index -1 and throw, so callers check Count first.
            List<int> keys = abilities.Keys.ToList();
            int lastKey = keys[keys.Count - 1];
            BaseAbility bAb = abilities[lastKey];
            bAb.SetLevel(bAb.level - 1);
            // e.g. level 1 drops to 0 and the ability is destroyed, while level 3 drops to 2 and
            // one image is hidden.
            if (bAb.level <= 0) {
                // Убираем ab из UI
                Object.Destroy(bAb.gameObject);
                abilities.Remove(lastKey);
                return;
            }

            bAb.SetSprite();
        }
    }
}
