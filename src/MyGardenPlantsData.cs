/*
 * Asset holding the list of plant definitions for the garden.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MyGardenPlantsData", menuName = "Scriptable Objects/MyGarden/PlantsData")]
public class MyGardenPlantsData : ScriptableObject
{
    public List<PlantElementData> plants;
}
