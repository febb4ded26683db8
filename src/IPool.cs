/*
 * Hands out IPoolable objects and takes them back for reuse.
 */
using UnityEngine;

public interface IPool
{
	IPoolable GetObject();
	void ReturnObject(IPoolable obj);
}
