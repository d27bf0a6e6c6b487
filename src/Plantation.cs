/*
 * Scene component for one plantation, holding its plants, growing state and the data element it
 * shows. Once PlantationController.RefreshPlantation links the element and the controller, it asks
 * the controller every frame to update the watering timer.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class Plantation : BuildingGameObject
{
    public string id;
    public Plant[] plants;
    public PlantationGrowingState GrowingState;
    public PlantElement plantElement;
    public Transform cameraAttach;
    public Transform fueLight;
    public Transform iconAnchor;

    /// <summary>
    /// The numeric order matters. ChangePlantsGrowingState uses the value as an index, with None =
    /// 0 and each later state one higher.
    /// </summary>
    public enum PlantationGrowingState { None, Start, Growing, Finishing };

    public PlantationController plCont;
    bool _canUpdatePlant;

    /// <summary>
    /// Runs every frame, but only after RefreshPlantation has set plCont and enabled updates, so
    /// plCont is never used before it is set.
    /// </summary>
    private void Update()
    {
        if (_canUpdatePlant)
        {
            plCont.UpdateTimer(plantElement);
        }
    }

    public void EnableUpdate(bool status)
    {
        _canUpdatePlant = status;
    }
}
