/*
 * Asset defining one garden plant: ids and names, a quest to start on purchase, and integer
 * watering and reward settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlantElementData", menuName = "Scriptable Objects/MyGarden/PlantElementData")]
public class PlantElementData : ScriptableObject
{
    public string id;
    public string spriteName;
    public string elementName;

    [Tooltip("Quest Id - quest that will be activated when player buy this element")]
    public string questToStartId;

    public int pourCount;
    public int pourStep;
    public int timeBetweenWatering;
    public int reward;
}
