using UnityEngine;

namespace Match3Engine
{
    /// <summary>The board's outline around one edge slot: a border where a neighbour is missing.</summary>
    public class FieldBorder : MonoBehaviour
    {
        [HideInInspector] public Slot slot;

        public void Initialize()
        {
            var tile = GetComponent<BorderedTile>();
            foreach (var pair in Utils.DirMap)
                tile.Env[pair.Key] = !FieldAssistant.Instance.GetSlot(slot.x + pair.Value[0], slot.y + pair.Value[1]);
            tile.UpdateState(true);
        }
    }
}
