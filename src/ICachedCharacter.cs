/*
 * Character snapshot: name, prefab, skin, idle flag, position, rotation and an animation bool
 * parameter.
 */
using UnityEngine;

public interface ICachedCharacter
{
    string GetCharacterName();
    string GetPrefabName();
    string GetCurrentCharacterSkin();
    bool IsIdleEnabled();
    Vector3 GetPosition();
    Vector3 GetRotation();
    string GetAnimBoolParam();
}
