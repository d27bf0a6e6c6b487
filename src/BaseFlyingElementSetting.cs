using DG.Tweening;
using UnityEngine;

/// <summary>
/// Builds the path a flying element takes into the given sequence.
/// </summary>
public abstract class BaseFlyingElementSetting
{
    public abstract Sequence GetMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq);
}
