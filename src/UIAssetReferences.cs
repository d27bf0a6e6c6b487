/*
 * Keeps a window's asset references and loads them at most once until Clear resets the flag.
 * FillData gathers the references that need loading from the hierarchy, inactive objects included.
 * Reset runs FillData and registers this component on a sibling UIBaseWindow.
 */
using System.Linq;
using UnityEngine;

public class UIAssetReferences : MonoBehaviour
{
    public BaseAssetReference[] references;

    bool m_loaded;

    /// <summary>
    /// Repeated calls do nothing until Clear is called.
    /// </summary>
    public virtual void LoadAssets()
    {
        if (!m_loaded)
        {
            m_loaded = true;
            for (int i = 0; i < references.Length; i++)
            {
                references[i].LoadObject();
            }
        }


    }

    public virtual void Clear()
    {
        m_loaded = false;
        for (int i = 0; i < references.Length; i++)
        {
            references[i].Clear();
        }
    }

    public void FillData()
    {
        // Keeps exactly the references whose NeedLoad returns true, so UINoneAssetReference
        // entries are dropped.
        references = GetComponentsInChildren<BaseAssetReference>(true).Where(x =>
        {
            bool a = true;
            return x.NeedLoad() == a;
        }).ToArray();

    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor.
    /// </summary>
    public void Reset()
    {
        FillData();

        UIBaseWindow baseWindow = GetComponent<UIBaseWindow>();
        if (baseWindow)
        {
            baseWindow.assetReferences = this;

        }
    }
}
