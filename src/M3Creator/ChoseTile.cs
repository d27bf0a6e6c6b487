/*
 * Makes a tile button in the selection panel apply its BaseTile to the selected cell through the
 * controller and then close the panel. The click is wired only when the same object carries a
 * BaseTile.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class ChoseTile : MonoBehaviour
    {
        private BaseTile _bTile;
        private void Start()
        {
            _bTile = GetComponent<BaseTile>();
            if (_bTile)
            {
                GetComponent<Button>().onClick.AddListener(OnChose);
            }
        }

        public void OnChose()
        {
            M3CreatorController.Instance.TryAddTileToCell(_bTile);
            M3CreatorController.Instance.CloseSelectionPanel();
        }
    }
}
