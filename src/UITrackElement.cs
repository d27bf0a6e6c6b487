using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A piece of the path between two level circles on the challenge map.
/// </summary>
public class UITrackElement : MonoBehaviour
{
    [SerializeField] private Image _track;
    [SerializeField] private Image _trackCompleted;

    public void SetTrack(Sprite track, Sprite trackCompleted)
    {
        _track.sprite = track;
        if (_trackCompleted != null)
        {
            _trackCompleted.sprite = trackCompleted;
        }
    }

    public void FlipTrack(Vector3 scale)
    {
        TrackTr().localScale = scale;
    }

    public Transform TrackTr()
    {
        return _track.transform;
    }
}
