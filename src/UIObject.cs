/*
 * Base for poolable UI elements that hold origin data which can be set once; Reset clears it so a
 * pooled object can take a new origin.
 */
using System;
using UnityEngine;

public class UIObject<T> : MonoBehaviour, IPoolableObject
{
	private T _origin;

	public T Origin
	{
		get { return _origin; }
		set
		{
			if(_origin != null)
				throw new ArgumentException("origin is already set");

			_origin = value;
			OnOriginSet();
		}
	}

    public void InitPool()
    {
    }

    public void Reset()
    {
        _origin = default;
    }

    protected virtual void OnOriginSet()
	{
	}
}
