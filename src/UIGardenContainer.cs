/*
 * Pooled list of plant elements that syncs with the MagicBox plant list and scrolls horizontally
 * in fixed steps. UpdateContainer adds missing elements, refreshes each one and selects the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGardenContainer : UIContainerWithPool<UILockedObject, BaseLockedObject>
{
    public GameObject arrows;
    /// <summary>
    /// Each step moves 0.3 of the normalized scroll range.
    /// </summary>
    private float _horNormPosStep = 0.3f;
    public ScrollRect scrollRect;
    
    [HideInInspector]
    public UIPlantElement selectedPlantElement;
    
    protected override string GetKey(BaseLockedObject origin)
    {
        return origin.Id;
    }

    public void UpdateContainer()
    {
        var characterListElements = MonoSingleton<GameController>.Instance.MagicBox.GetAllPlantElements();

        bool isFirst = true;
        uint count = 0;
        foreach (var element in characterListElements)
        {
            if (!Contains(element))
            {
                Add(element);
            }
            // The cast assumes every pooled element is a UIPlantElement.
            UIPlantElement plantElement = (UIPlantElement) GetByOrigin(element);
            plantElement.ParentContainer = this;
            plantElement.Init();
            plantElement.UpdateImage();
            
            // Selecting the first element clears any earlier selection through OnIconSkinClick.
            if (isFirst)
            {
                plantElement.OnIconSkinClick();
                isFirst = false;
            }
            // The arrows turn on once a fifth element is seen, and nothing here turns them off
            // again.
            if (++count > 4)
            {
                arrows.SetActive(true);
            }
        }
    }

    public void RefreshUIPlantElementIcon(PlantElement plant)
    {
        var uiPlantElement = (UIPlantElement) GetByOrigin(plant);
        uiPlantElement.UpdateImage();
    }

    public void MoveSkinsLeft()
    {
        // For example, at 0.1 moving left gives -0.2, which is clamped to 0.
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp(scrollRect.horizontalNormalizedPosition -
                                                              _horNormPosStep, 0f, 1f);
    }

    public void MoveSkinsRight()
    {
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp(scrollRect.horizontalNormalizedPosition +
                                                              _horNormPosStep, 0f, 1f);
    }
}
