using DG.Tweening;
using UnityEngine;

/// <summary>
/// Ready-made movement tweens.
/// </summary>
public static class TweenerUtils
{
    /// <summary>
    /// Moves the object from start to end through a top point raised above the middle of the way,
    /// so the path rises at angle degrees from the straight line.
    /// </summary>
    public static Tweener MoveByParabolic3Points(GameObject target, Vector3 start, Vector3 end, float duration, PathType pathType, PathMode pathMode, float angle)
    {
        Vector3 middle = (start + end) * 0.5f;
        float height = Vector3.Distance(start, end) * 0.5f * (float)System.Math.Tan(angle * Mathf.Deg2Rad);
        Vector3 top = middle + Vector3.up * height;

        return target.transform.DOPath(new[] { start, top, end }, duration, pathType, pathMode);
    }
}
