using TMPro;
using UnityEngine;

/// <summary>
/// The chest waiting at a checkpoint of the line event, labelled with the level that opens it.
/// </summary>
public class UILineReward : MonoBehaviour
{
    [SerializeField] private TMP_Text _levelTextElement;
    [SerializeField] private RectTransform _tooltipPoint;
    [SerializeField] private ParticleSystem _particles;

    private Transform _parent;
    private Vector3 _localPosition;

    private void Awake()
    {
        _parent = transform.parent;
        _localPosition = transform.localPosition;
    }

    public void SetData(int level)
    {
        _levelTextElement.text = level.ToString();
    }

    /// <summary>
    /// Puts the chest back on its checkpoint after it flew to the reward panel.
    /// </summary>
    public void ResetTransform()
    {
        transform.SetParent(_parent, false);
        transform.localPosition = _localPosition;
    }

    public RectTransform GetTooltipPoint()
    {
        return _tooltipPoint;
    }

    public void PlayParticles()
    {
        if (_particles != null)
        {
            _particles.Play();
        }
    }
}
