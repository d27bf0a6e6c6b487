using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar filled to needValue of maxValue.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image _fill;

    public void SetData(int maxValue, int needValue, float oldValue, bool needAnimation)
    {
        _fill.fillAmount = maxValue > 0 ? Mathf.Clamp01((float)needValue / maxValue) : 0f;
    }
}
