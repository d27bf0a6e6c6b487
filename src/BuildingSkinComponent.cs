using UnityEngine;

/// <summary>
/// A part of a building skin shown or hidden with it; a transition calls OnComplete at its end.
/// </summary>
public class BuildingSkinComponent : MonoBehaviour
{
    public virtual void SetSkin(bool value)
    {
        gameObject.SetActive(value);
    }

    public virtual void ForceSetSkin(bool value)
    {
        gameObject.SetActive(value);
    }

    public virtual void OnComplete()
    {
    }
}
