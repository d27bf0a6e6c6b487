using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of the garden's animals: the movement types a bird picks from (AnimalMovementType
/// values; a repeated one is picked more often).
/// </summary>
public class AnimalsDataBase : ScriptableObject
{
    public List<float> birdMovementTypes = new List<float>();
}
