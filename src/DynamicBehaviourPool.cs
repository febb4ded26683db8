/*
 * Hands out PoolableMonoBehaviour instances, reusing returned ones from a stack and instantiating
 * the prefab only when the stack is empty. Each created instance gets this pool as its Pool, so
 * its Return pushes it back here. Begin is called on every object handed out, and null comes back
 * only when nothing is stacked and no instance can be made.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicBehaviourPool : MonoBehaviour, IPool
{
	[SerializeField]
	private PoolableMonoBehaviour _usePrefab = null;

	[SerializeField]
	private bool _parentObjectsToSelf = true;

	private Stack<PoolableMonoBehaviour> _stack = new Stack<PoolableMonoBehaviour>();

	public IPoolable GetObject()
	{
		if (_stack.Count > 0)
		{
			var pooledObject = _stack.Pop();
			pooledObject.Begin();

			return pooledObject;
		}

		var newObject = CreateNew();
		if (newObject == null)
		{
			return null;
		}

		newObject.Begin();

		return newObject;
	}

	public void ReturnObject(IPoolable obj)
	{
		var poolable = obj as PoolableMonoBehaviour;

		if (poolable == null)
		{
			return;
		}

		_stack.Push(poolable);
	}

	/// <summary>
	/// Instances whose creation fails are skipped, so with no prefab set nothing is stacked. The
	/// rest are deactivated before being stored.
	/// </summary>
	public void Preload(int amount)
	{
		for (var a = 0; a < amount; a++)
		{
			var newItem = CreateNew();
			if (newItem == null)
			{
				continue;
			}

			newItem.gameObject.SetActive(false);
			_stack.Push(newItem);
		}
	}

	public void SetPrefab(PoolableMonoBehaviour prefab)
	{
		_usePrefab = prefab;
	}

	public void SetParentObjectsToSelf(bool isParent)
	{
		_parentObjectsToSelf = isParent;
	}

	private PoolableMonoBehaviour CreateNew()
	{
		if (_usePrefab == null)
		{
			return null;
		}

		var newObject = Instantiate(_usePrefab);
		if (newObject == null)
		{
			return null;
		}

		newObject.Pool = this;

		if (_parentObjectsToSelf)
		{
			newObject.transform.SetParent(transform);
		}

		return newObject;
	}
}
