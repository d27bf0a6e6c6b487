/*
 * Poolable exposing gameObject, which any MonoBehaviour already has, and a despawn Action.
 */
using System;
using UnityEngine;

public interface IUnityPoolable : IPoolable
{
    GameObject gameObject { get; }
    Action DespawnAction { get; set; }
}
