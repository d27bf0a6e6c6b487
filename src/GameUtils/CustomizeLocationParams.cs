/*
 * Data holder for one customization choice: its type, item ids, source parameters, and the coins,
 * friendies and keys spent.
 */
using UnityEngine;

namespace GameUtils
{
    public class CustomizeLocationParams
    {
        public SourceParameters sourceParams;

        public string customType;

        public string itemId;

        public string selectedItemId;

        public int coinsSpent;

        public int friendiesSpent;

        public int keysSpent;
    }
}
