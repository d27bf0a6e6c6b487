using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Base of the nodes that graph assets hold: cutscene conditions and unlockers, special event
    /// items and parts, match-3 FUE items. A node is an asset of its own, named in its graph.
    /// </summary>
    public abstract class Node : ScriptableObject
    {
    }
}
