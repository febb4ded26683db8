using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of children behaviours, which are typically placed on an object as a child using the editor
/// Generally does not instantiate objects. Meant for more static objects, but could be used as a fall back for a dynamic pool
/// </summary>
public class AssignedPool : MonoBehaviour, IPool
{
	[SerializeField]
	private PoolableMonoBehaviour[] _pooledObjects = null;

	private Stack<PoolableMonoBehaviour> _stack = null;

	/// <summary>
	/// Returns null when every assigned object is in use; this pool never creates more.
	/// </summary>
	public IPoolable GetObject()
	{
		Init();

		if (_stack.Count <= 0)
		{
			return null;
		}

		var item = _stack.Pop();
		item.Begin();

		return item;
	}

	public void ReturnObject(IPoolable obj)
	{
		Init();

		var poolable = obj as PoolableMonoBehaviour;

		if (poolable == null)
		{
			return;
		}

		_stack.Push(poolable);
	}

	/// <summary>
	/// Lazy so GetObject or ReturnObject before Start still sees the stack and pool links.
	/// </summary>
	private void Init()
	{
		if (_stack != null)
		{
			return;
		}

		for (var i = 0; i < _pooledObjects.Length; i++)
		{
			_pooledObjects[i].Pool = this;
		}

		// All assigned objects begin available, whatever their active state.
		_stack = new Stack<PoolableMonoBehaviour>(_pooledObjects);
	}

	private void Start()
	{
		Init();
	}
}
