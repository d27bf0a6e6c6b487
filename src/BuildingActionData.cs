/*
 * Serializable data naming a building action, with a navigation point and a look direction.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingActionData
{
    public string Name;
    public Transform NavigationPoint;
    public int DirectionToLook;
}
