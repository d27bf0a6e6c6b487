/*
 * Keeps UI elements in a dictionary keyed by a string derived from their origin data, creating
 * each one from elementTemplate under elementsRoot or specialRoot. Subclasses supply GetKey, so
 * two origins whose keys match count as the same element. Add reuses the element for a key that
 * already exists; otherwise it instantiates, parents, registers with the optional layout and
 * stores a new one. Remove and Clear destroy the GameObjects and drop their keys.
 */
using System;
using System.Collections.Generic;
using ControlledLayout;
using Object = UnityEngine.Object;
using UnityEngine;

public abstract class UIContainer<T, TOrigin> : MonoBehaviour where T: UIObject<TOrigin>
{
	public T elementTemplate;
	public RectTransform elementsRoot;

	public RectTransform specialRoot;

	/// <summary>
	/// Keyed by GetKey(origin); Add and Remove keep it in step with the spawned objects.
	/// </summary>
	private Dictionary<string, T> _elements = new Dictionary<string, T>();
	public UIControlledLayout layout;

	protected abstract string GetKey(TOrigin origin);

	public virtual void UpdateContainer()
	{
		if (layout)
			layout.CalculateLayout();
	}

	/// <summary>
	/// Enumerates the live dictionary, so action must not add or remove elements, or the
	/// enumeration throws.
	/// </summary>
	public void Foreach(System.Action<T> action)
	{
		foreach (var keyValue in _elements)
		{
			action.Invoke(keyValue.Value);
		}
	}

	/// <summary>
	/// Finds the Element in the container which has the needed origin information
	/// and places it in the first position.
	/// </summary>
	/// <param name="origin">Element in the container is defines by it</param>
	public void MoveElementToFirstPosition(TOrigin origin)
	{
		// Throws if no element has this origin's key, because GetByOrigin then returns null.
		var create = GetByOrigin(origin);
		create.transform.SetAsFirstSibling();
	}
	
	protected virtual void Init(IEnumerable<TOrigin> origins)
	{
		foreach (var origin in origins)
		{
			Add(origin);
		}
	}

	protected virtual bool Contains(TOrigin origin)
	{
		return _elements.ContainsKey(GetKey(origin));
    }

	protected virtual T GetByOrigin(TOrigin origin)
	{
		return Contains(origin) ? _elements[GetKey(origin)] : null;
	}

	/// <summary>
	/// Returns the container's own dictionary, not a copy; changes made to it bypass Add and
	/// Remove.
	/// </summary>
	public virtual Dictionary<string, T> GetAllItems()
	{
		return _elements;
	}

    /// <summary>
    /// A duplicate key returns the existing element unchanged, without re-parenting it.
    /// </summary>
    protected virtual T Add(TOrigin origin, bool spamToSpecialRoot = false)
    {
	    if (Contains(origin))
	    {
		    return GetByOrigin(origin);
	    }
	    
        var instance = GetInstance(origin);
        // false keeps the template's local position and scale instead of preserving its world
        // position.
        instance.transform.SetParent(spamToSpecialRoot ? specialRoot : elementsRoot, false);

        if (layout)
	        layout.AddChild(instance.transform as RectTransform);

		instance.transform.localRotation = Quaternion.identity;
        // Origin can only be set once, so the instance must be fresh; setting it after parenting
        // lets OnOriginSet see the final hierarchy.
        instance.Origin = origin;
        _elements.Add(GetKey(origin), instance);
        return instance;
    }

	protected virtual T GetInstance(TOrigin origin)
	{
		return Instantiate(elementTemplate.gameObject).GetComponent<T>();
	}

	public virtual void Remove(T uiObject)
	{
		_elements.Remove(GetKey(uiObject.Origin));
		DestroyInstance(uiObject);
	}
    public virtual void Remove(TOrigin origin)
    {
	    // An unknown origin yields null here, and Remove(T) then throws when it reads
	    // uiObject.Origin.
	    Remove(GetByOrigin(origin));
    }

    protected virtual void DestroyInstance(T uiObject)
	{
		Object.Destroy(uiObject.gameObject);
	}

	protected virtual void Clear()
	{
		DestroyAllInstances();
		_elements.Clear();
	}

    /// <summary>
    /// Destroys every child of both roots, including objects not in the dictionary; Unity defers
    /// Destroy to the end of the frame, so the child list does not shrink during the loop.
    /// </summary>
    protected virtual void DestroyAllInstances()
    {
	    if (elementsRoot != null)
	    {
		    foreach (Transform child in elementsRoot)
		    {
			    Destroy(child.gameObject);
		    }
	    }
	    
	    if (specialRoot != null)
	    {
		    foreach (Transform child in specialRoot)
		    {
			    Destroy(child.gameObject);
		    }
	    }
    }
}
