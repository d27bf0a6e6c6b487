using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One progress line of the line event: a fill and a marker from 0 to 1, the label of the
/// current level, the platform the character stands on and how it jumps off.
/// </summary>
public class UILineProgress : MonoBehaviour
{
    [SerializeField] private Image _fill;
    [SerializeField] private RectTransform _marker;
    [SerializeField] private RectTransform _start;
    [SerializeField] private RectTransform _end;
    [SerializeField] private TMP_Text _currentLevelLabel;
    [SerializeField] private CanvasGroup _platform;
    [SerializeField] private Transform _characterPoint;
    [SerializeField] private Transform _jumpPosition;
    [SerializeField] private LineEventCharacterAnimationType _characterAnimationType;
    [SerializeField] private LineEventCharacterAnimationType _characterJumpType;

    public Transform CharacterPoint
    {
        get { return _characterPoint; }
    }

    public Transform JumpPosition
    {
        get { return _jumpPosition; }
    }

    public LineEventCharacterAnimationType CharacterAnimationType
    {
        get { return _characterAnimationType; }
    }

    public LineEventCharacterAnimationType CharacterJumpType
    {
        get { return _characterJumpType; }
    }

    public void SetPosition(float value)
    {
        _fill.fillAmount = value;
        _marker.position = Vector3.Lerp(_start.position, _end.position, value);
    }

    public void AnimatePosition(float from, float to, float duration)
    {
        float value = from;
        SetPosition(from);
        DOTween.To(() => value, x => { value = x; SetPosition(x); }, to, duration);
    }

    public void UpdateCurrentLevelLabel(int level)
    {
        _currentLevelLabel.gameObject.SetActive(true);
        _currentLevelLabel.text = level.ToString();
    }

    public void HideCurrentLevelLabel()
    {
        _currentLevelLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the platform out once the character has left it.
    /// </summary>
    public void Hide(float duration)
    {
        _platform.DOFade(0f, duration);
    }
}
