/*
 * Picks a border sprite for each side of the tile from which neighbouring cells are set in Env,
 * hiding the border when the pattern has no sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public class PathBorderedTile : BorderedTile
    {
        public override void UpdateState (bool isFieldBorder = false)
        {
            int activePower = 0;
            foreach (KeyValuePair<Utils.TileBorder, int[]> groundBorderNear in Utils.GroundBorderNears) {
                Utils.TileBorder key = groundBorderNear.Key;
                int[] numArray = groundBorderNear.Value;
                activePower = 0;
                // The index values themselves are ORed together for the neighbours set in Env;
                // e.g. indexes 1 and 2 both set give 3.
                foreach (int index in numArray) {
                    if (Env [index])
                        activePower |= index;
                }
                if (borders [(int)key] == null)
                    continue;
                int[] pathBorderMask = Utils.PathBorderMasks [key];
                // The match's position in PathBorderMasks[key] selects the sprite, so that list
                // and borderSprites[key] must line up; no match disables the border.
                int index1 = Array.IndexOf (pathBorderMask, activePower);
                if (index1 >= 0) {
                    borders [(int)key].enabled = true;
                    borders [(int)key].sprite = borderSprites [key] [index1];
                } else {
                    borders [(int)key].sprite = null;
                    borders [(int)key].enabled = false;
                }
            }
        }
    }
}
