/*
 * Asset base class whose subclasses turn an amount into a concrete reward.
 */
using UnityEngine;

public abstract class ProductSource : ScriptableObject
{
    public abstract BaseReward GetBaseReward(int amount);
}
