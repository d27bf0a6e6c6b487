/*
 * Editor-created asset holding an easing curve and duration for flying movement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ElementFlyingSettings", menuName = "Scriptable Objects/ElementFlyingSettings")]
public class FlyingSettings : ScriptableObject
{
    public AnimationCurve moveCurve;
    public float moveDuration;
}
