/*
 * Settings asset holding one value, sleepTimeForUpdate, which defaults to 300.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "IAPSettings", menuName = "Settings/IAPSettings")]
public class IAPSettings : ScriptableObject
{
    public int sleepTimeForUpdate = 300;
}
