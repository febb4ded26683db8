/*
 * Base class for pooled components: Return deactivates the object, then gives it back to its Pool
 * or destroys it.
 */
using UnityEngine;

public class PoolableMonoBehaviour : MonoBehaviour, IPoolable
{
	public IPool Pool { get; set; }

	public virtual void Begin()
	{
	}

	public virtual void Return()
	{
		gameObject.SetActive(false);

		if (Pool == null)
		{
			Destroy(gameObject);
		}
		else
		{
			Pool.ReturnObject(this);
		}
	}
}
