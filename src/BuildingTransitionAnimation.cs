/*
 * Base for building transition effects. Each component holds the transition type, building state
 * and optional skin names it reacts to, ShouldPlay tests a change against them, and subclasses
 * supply PlayAnimation.
 */
using System;
using UnityEngine;

public abstract class BuildingTransitionAnimation : MonoBehaviour
{
    public BuildingTransitionType targetType;

    public Building.State targetState;

    public string targetSkinName;
    public string targetPrevSkinName;

    public bool ShouldPlay(BuildingTransitionType type, Building.State newState, string newSkinName,
        string prevSkinName)
    {
        if (targetType != type)
        {
            return false;
        }

        if (targetState != newState)
        {
            return false;
        }

        // An empty target previous-skin name matches any previous skin; a set name must match it
        // exactly.
        if (!string.IsNullOrEmpty(targetPrevSkinName) && !targetPrevSkinName.Equals(prevSkinName))
        {
            return false;
        }

        // Likewise, an empty target skin name accepts any new skin. For example, a target of "A"
        // with a new skin of "B" returns false.
        if (string.IsNullOrEmpty(targetSkinName) || targetSkinName.Equals(newSkinName))
        {
            return true;
        }

        return false;
    }

    public abstract void PlayAnimation();
}
