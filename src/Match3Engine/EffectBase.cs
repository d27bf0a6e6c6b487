/*
 * Base for poolable effects. Spawn places the effect at a world position, and Despawn returns it
 * through DespawnAction or destroys it.
 */
using System;
using UnityEngine;

namespace Match3Engine
{
	public class EffectBase : MonoBehaviour, IUnityPoolable
	{
		public Action DespawnAction
		{
			get;
			set;
		}

		public virtual void OnPoolEnter() { }
		
		public virtual void OnPoolExit() { }

		public virtual float GetDuration()
		{
		    return 0;
		}
		
		public virtual float GetActualDuration() { return 0; }

		public EffectBase Spawn(Transform parent, Vector3 pos)
		{
			// Passing false keeps the local transform values; the world position is set next.
			transform.SetParent(parent, false);
			transform.position = pos;

			return this;
		}

		public virtual void Despawn()
		{
			if (DespawnAction != null)
			{
				DespawnAction();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		GameObject IUnityPoolable.gameObject => gameObject;
	}
}
