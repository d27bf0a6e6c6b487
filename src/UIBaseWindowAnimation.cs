using System;
using UnityEngine;

/// <summary>
/// A window's open and close animation; each reports when it has played.
/// </summary>
public abstract class UIBaseWindowAnimation : MonoBehaviour
{
    public abstract void PlayOpen(Action onComplete);

    public abstract void PlayClose(Action onComplete);

    public abstract void Stop();
}
