/*
 * Palette panel that holds the original tile objects the editor copies from. Tiles are collected
 * once from its children, including inactive ones, and looked up by id or by an attribute name and
 * value pair.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class SelectionPanel : MonoBehaviour
    {
        BaseTile[] tilesOrigin;


        /// <summary>
        /// Caches on the first call, so tiles added under the panel afterwards are never seen.
        /// </summary>
        void LoadTiles()
        {
            if (tilesOrigin == null)
            {
                tilesOrigin = GetComponentsInChildren<BaseTile>(true);
            }
        }

        public void Open()
        {
            LoadTiles();
            for (int i = 0; i < tilesOrigin.Length; i++)
            {
                tilesOrigin[i].gameObject.SetActive(true);
            }
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public BaseTile GetOriginById(int id)
        {
            LoadTiles();
            // Returns the first tile with that id, or null if there is none, as for the -1 id
            // LevelCreator uses for unknown names.
            BaseTile origin = tilesOrigin.FirstOrDefault(x => x.id == id);
            return origin;
        }

        public BaseTile GetOriginByAttValue(string attName,string attValue)
        {
            LoadTiles();
            for (int i = 0; i < tilesOrigin.Length; i++)
            {
                for (int j = 0; j < tilesOrigin[i].attributes.Length; j++)
                {
                    // Name and value must both match exactly as strings, and the first tile in
                    // child order wins.
                    if (tilesOrigin[i].attributes[j].attName == attName && tilesOrigin[i].attributes[j].attValue == attValue)
                    {
                        return tilesOrigin[i];
                    }
                }

            }
            return null;
        }	
    }
}
