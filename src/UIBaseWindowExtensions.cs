using UnityEngine;

public static class UIBaseWindowExtensions
{
    /// <summary>
    /// Clones the window prefab under root, puts it first or last among the root's children and
    /// sets it active or not.
    /// </summary>
    public static UIBaseWindow InstantiateClone(this UIBaseWindow owner, UIBaseWindow prefab, RectTransform root, Sibling sibling, bool active)
    {
        UIBaseWindow clone = Object.Instantiate(prefab, root, false);
        if (sibling == Sibling.SetAsFirstSibling)
        {
            clone.transform.SetAsFirstSibling();
        }
        else
        {
            clone.transform.SetAsLastSibling();
        }

        clone.gameObject.SetActive(active);
        return clone;
    }
}
