/*
 * Popup window tied to one special event item, which Init sets and Item reads; Sibling is an
 * overridable property over a serialized field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEventWindow : UIPopupWindow
{
    [Header("UIEventWindow")]
    [SerializeField]
    protected SpecialEventItem m_Item;

    [SerializeField]
    protected Sibling m_Sibling;

    public virtual Sibling Sibling { get { return m_Sibling; } set { m_Sibling = value; } }

    public virtual SpecialEventItem Item { get { return m_Item; } }

    public virtual void Init(SpecialEventItem item)
    {
        m_Item = item;
    }
}
