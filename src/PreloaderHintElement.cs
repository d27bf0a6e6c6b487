using UnityEngine;

/// <summary>
/// A loading-screen hint; its score part can be shown or hidden by the loading screen.
/// </summary>
public class PreloaderHintElement : MonoBehaviour
{
    [SerializeField] private GameObject _score;

    public void SetScoreEnabledManual(bool enabled)
    {
        _score.SetActive(enabled);
    }
}
