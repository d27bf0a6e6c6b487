/*
 * Bundle reference that loads a GameObject through the base lookup and caches the component of
 * type T found on it.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleComponent<T> : AssetBundleObject<GameObject> where T : Component
{
    private T component;
    /// <summary>
    /// Declared with new, so it hides the base method: callers typed as the base class still get
    /// the GameObject.
    /// </summary>
    public new T GetSource()
    {
        if (!component)
        {
            GameObject go = base.GetSource();
            if (go)
            {
                component = go.GetComponent<T>();
            }
        }

        return component;
    }
}
