/*
 * Type-keyed service registry holding one instance per static type T. A new registration replaces
 * the old one, unless single is true and T already has a service.
 */
using System;
using System.Collections.Generic;

public class Locator
{
	Dictionary<object, object> _container;

	public Locator()
	{
		_container = new Dictionary<object, object>();
	}

	public void Register<T>(T service, bool single = false)
	{
		if(single && _container.ContainsKey(typeof(T)))
			return;

		UnRegister(service);
		_container.Add(typeof(T), service);
	}

	public void UnRegister<T>(T service)
	{
		if (_container.ContainsKey(typeof(T)))
		{
			_container.Remove(typeof(T));
		}
	}

	public T Resolve<T>()
	{
		try
		{
			// A missing key surfaces as NotImplementedException rather than KeyNotFoundException.
			return (T)_container[typeof(T)];
		}
		catch
		{
			throw new NotImplementedException("Service not available.");
		}
	}

	public void Reset()
	{
		_container.Clear();
	}

}
