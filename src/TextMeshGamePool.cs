/*
 * Pool that pre-builds one ComboBubble per configured combo id and hands out a random one
 * different from the previous pick. Building by id sets both the localized "comboPop" text and the
 * voice-clip index that ComboBubble.Play reads. Preload must run first. Returned objects are
 * ignored, and every instance stays in the list for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/* 
 * used to pool just the prototypes for the comboPopup combos (like "extra fresh" or "fresh catch")
 * extends pool rather than objectpool, because we need to choose a random one that isn't the last one used
 * and the objectpool pops from the top of the stack, plus we don't want to be returning the objects anywehere
 */

public class TextMeshGamePool : MonoBehaviour, IPool
{
	/// <summary>
	/// Used only as the initial list capacity; ids beyond six are still all added.
	/// </summary>
	private const int _MAX_RANDOM = 6;

	[SerializeField]
	private ComboBubble _usePrefab;

	[SerializeField]
	private int[] _comboIndexes;

	[SerializeField]
	private bool _parentObjectsToSelf = true;

	// where the combo object references themselves when created
	private List<ComboBubble> _list = new List<ComboBubble>();

	// to make sure the same one isn't played twice in a row
	private int _lastUsed = -1;

	public IPoolable GetObject()
	{
		if (_list == null || _list.Count <= 0)
		{
			return null;
		}

		var lastWasUsed = _lastUsed >= 0 && _list.Count > 1;

		int getNumber = lastWasUsed
						? _list.Count - 1 // max, -1 if used an object recently
						: _list.Count; // max, no blocked numbers

		// Example: 5 bubbles with _lastUsed 4 give Random.Range(0,4), values 0 to 3. None reaches
		// 4, so none is shifted and index 4 never repeats.
		int listIndex = Random.Range(0, getNumber);

		if (lastWasUsed && listIndex >= _lastUsed)
		{
			listIndex++;
		}

		_lastUsed = listIndex;

		var returnObj = _list[ listIndex ];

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
		
		_list = new List<ComboBubble>(_MAX_RANDOM);

		for (int a = 0; a < _comboIndexes.Length; ++a)
		{
			ComboBubble combo = Instantiate(_usePrefab);

			if (combo == null)
			{
				continue;
			}

			// The int overload is what gives these bubbles a non-negative _index, which lets their
			// voice clip play.
			combo.SetText(_comboIndexes[a]);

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
