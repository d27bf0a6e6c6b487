/*
 * Combines eight Unity pointer and drag handler interfaces and adds an OnPointerPress callback.
 */
using UnityEngine.EventSystems;

public interface IPointerEventsHandler : IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    void OnPointerPress(PointerEventData eventData);
}
