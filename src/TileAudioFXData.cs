using UnityEngine;

/// <summary>
/// Names of the sounds a match-3 tile plays when it appears, is clicked, matches, moves, is crushed
/// or collected; empty for none.
/// </summary>
public class TileAudioFXData : MonoBehaviour
{
    [SerializeField] private string _appearClipName;
    [SerializeField] private string _clickClipName;
    [SerializeField] private string _matchClipName;
    [SerializeField] private string _moveClipName;
    [SerializeField] private string _crushClipName;
    [SerializeField] private string _collectClipName;

    public string AppearClipName => _appearClipName;
    public string ClickClipName => _clickClipName;
    public string MatchClipName => _matchClipName;
    public string MoveClipName => _moveClipName;
    public string CrushClipName => _crushClipName;
    public string CollectClipName => _collectClipName;
}
