/*
 * Base element for a locked object. Awake wires its button to OnIconSkinClick, and setting the
 * origin calls UpdateImage; both do nothing here unless a subclass overrides them. SetState
 * toggles the active marker and records the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILockedObject : UIObject<BaseLockedObject>
{
    public Image PhotoImage;
    public TMPro.TMP_Text textElement;
    public TMPro.TMP_Text textElementWhenLocked;
    public GameObject LockedSprite;
    public GameObject ActiveSprite;
    public Button LockedObbjectButton;
    /// <summary>
    /// UIShopContainer assigns this field when it adds an element.
    /// </summary>
    public UIContainerWithPool<UILockedObject, BaseLockedObject> ParentContainer;
    public UIContainerWithPools<UILockedObject, BaseLockedObject> ParentContainerWithPools;
    protected bool IsActive = false;

    public virtual void Awake()
    {
        LockedObbjectButton.onClick.AddListener(OnIconSkinClick);
    }

    protected override void OnOriginSet()
    {
        UpdateImage();
    }

    public virtual void UpdateImage()
    {
        
    }

    public void SetState(bool active)
    {
        ActiveSprite.SetActive(active);
        IsActive = active;
    }
    public virtual void OnIconSkinClick()
    {
        
    }

    /// <summary>
    /// A direct cast: a T that does not match the origin's type throws InvalidCastException.
    /// </summary>
    public T CastOrigin<T>() where T : BaseLockedObject => (T) Origin;
}
