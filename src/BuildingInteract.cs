using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Routes clicks on a piece of a building to the building; a press shows the press arrow over
/// arrowIconAttachPoint when handlePressEvent is set, and opens the building's customization.
/// </summary>
public class BuildingInteract : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool handlePressEvent;
    public Transform arrowIconAttachPoint;
    public BuildingGameObject targetBuilding;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (targetBuilding != null)
            targetBuilding.OnBuildingClick(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (handlePressEvent && targetBuilding != null)
            targetBuilding.IconsContainer.ShowPressArrow(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (handlePressEvent && targetBuilding != null)
        {
            targetBuilding.IconsContainer.HidePressArrow(this);
            targetBuilding.OnBuildingPress(eventData);
        }
    }
}
