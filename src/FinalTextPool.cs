/*
 * Pool that holds one pre-built ComboBubble per configured localization key and hands out a random
 * one that differs from the previous pick. Preload must run before GetObject. Objects are never
 * taken back: ReturnObject does nothing and the list keeps every instance.
 */
using System.Collections.Generic;
using UnityEngine;

/* 
 * used to pool just the prototypes for the comboPopup combos (like "extra fresh" or "fresh catch")
 * extends pool rather than objectpool, because we need to choose a random one that isn't the last one used
 * and the objectpool pops from the top of the stack, plus we don't want to be returning the objects anywehere
 */

public class FinalTextPool : MonoBehaviour, IPool
{
	[SerializeField]
	private ComboBubble _usePrefab;

	[SerializeField]
	private string[] _comboStrings;

	[SerializeField]

	private bool _parentObjectsToSelf = true;

	// where the combo object references themselves when created
	private List<ComboBubble> _list = new List<ComboBubble>();
	// to make sure the same one isn't played twice in a row

	private int _lastUsed = -1;
	
	public IPoolable GetObject()
	{
		// Returns null before Preload or when no strings are configured.
		if (_list == null || _list.Count <= 0)
		{
			return null;
		}
		
		// The last pick is excluded by drawing from Count-1 values and shifting draws at or above
		// _lastUsed up by one. Example: Count 4 and _lastUsed 2 make Random.Range(0,3) give 0, 1
		// or 2; a 2 becomes 3, so the results are 0, 1 or 3, each equally likely.
		var lastWasUsed = _lastUsed >= 0 && _list.Count > 1;
		
		int getNumber = lastWasUsed ? _list.Count - 1 : _list.Count;
		
		int listIndex = Random.Range(0, getNumber);

		if (lastWasUsed && listIndex >= _lastUsed)
		{
			listIndex++;
		}
		
		_lastUsed = listIndex;
		
		var returnObj = _list[ listIndex ];
		
		// A destroyed entry gives null but is still recorded as the last pick.
		if (returnObj == null)
		{
			return null;
		}
		
		returnObj.Begin();
		
		return returnObj;
	}
	
	public void ReturnObject(IPoolable obj)
	{
		// irrelevant
	}
	
	public void Preload()
	{
		if (_usePrefab == null)
		{
			return;
		}
		
		// The list is rebuilt on every Preload, so earlier instances stop being handed out.
		_list = new List<ComboBubble>(_comboStrings.Length);

		for (int a = 0; a < _comboStrings.Length; ++a)
		{
			ComboBubble combo = Instantiate(_usePrefab);

			if (combo == null)
			{
				continue;
			}

			combo.SetText(_comboStrings[a]);

			// Setting Pool to this pool ties each instance to it, so ReturnObject here receives
			// their returns and ignores them.
			combo.Pool = this;

			if (_parentObjectsToSelf)
			{
				combo.transform.SetParent(transform);
			}

			combo.gameObject.SetActive(false);

			_list.Add(combo);
		}
	}
}
