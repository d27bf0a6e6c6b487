/*
 * Holds multipliers that tune chip, coin, energy and bomb animation speeds, plus one end scale for
 * collected chips, each defaulting to 1.0.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationSettings",
    menuName = "Scriptable Objects/Animation Settings")]
public class AnimationSettings : ScriptableObject
{
    [SerializeField] public float Coefficient_FallingSpeedChip = 1.0f;

    [SerializeField] public float Coefficient_AnimateImpulseSpeed = 1.0f;

    [SerializeField] public float Coefficient_AnimateImpulseLoopSpeed = 1.0f;

    [SerializeField] public float Coefficient_ExplodeSpeed = 1.0f;

    [SerializeField] public float Coefficient_FadeOutSpeed = 1.0f;

    [SerializeField] public float Coefficient_CollectChipFlySpeed = 1.0f;

    [SerializeField] public float Coefficient_CollectChipEndScale = 1.0f;

    [SerializeField] public float Coefficient_CollectCoinFlySpeed = 1.0f;

    [SerializeField] public float Coefficient_SpeedChipConvertRoutineWell = 1.0f;

    [SerializeField] public float Coefficient_SpeedSpawnItemRoutine = 1.0f;

    [SerializeField] public float Coefficient_SpeedDropBoxChipFly = 1.0f;

    [SerializeField] public float Coefficient_SpentEnergyRoutineFlySpeed = 1.0f;

    [SerializeField] public float Coefficient_CollapseChipsToBombRoutineSpeed = 1.0f;

    [SerializeField] public float Coefficient_CollapsChipsToCubeBombSpeed = 1.0f;
}
