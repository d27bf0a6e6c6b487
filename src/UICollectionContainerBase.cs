/*
 * Pooled collection container with a toggle for an empty-list message.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UICollectionContainerBase : UIContainerWithPool<UILockedObject, BaseLockedObject>
{
    public GameObject noItems;
    
    protected void ShowNoItemsText(bool status)
    {
        noItems.SetActive(status);
    }
}
