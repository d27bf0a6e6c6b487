/*
 * Concrete Serializable UnityEvent subclasses for string, float, int, Action and bool arguments,
 * so each one can be a serialized field that Unity shows in the inspector.
 */
using TypedUnityEvents;
using UnityEngine;
using UnityEngine.Events;
using System;

namespace TypedUnityEvents
{
	[Serializable] public class StringUnityEvent     : UnityEvent<string> {}
	[Serializable] public class FloatUnityEvent      : UnityEvent<float> {}
	[Serializable] public class IntUnityEvent        : UnityEvent<int> {}
    [Serializable] public class SetActionUnityEvent      : UnityEvent<Action> { }
    [Serializable] public class BoolUnityEvent       : UnityEvent<bool> {}
}
