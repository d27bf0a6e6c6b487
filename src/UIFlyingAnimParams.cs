using System;
using UnityEngine;

/// <summary>
/// What one flying-reward animation needs: where it starts and lands, the sizes at both ends, how
/// many elements fly and what to call as each lands and when all have landed.
/// </summary>
public class UIFlyingAnimParams
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    public Rect startWorldRect;
    public Rect endWorldRect;
    public Action callback;
    public Action<int> endFlyingItem;
    public int totalRewardCount;
    public RewardType rewardType;
    public bool ignoreBlocker;
    public int maxFlyCoinsCount;
    public float delayStep = 0.1f;
    public FlyingElementAnimType flyingAnimType;
    public float maxMoveDuration = 1f;
    public AnimationCurve curve;
}
