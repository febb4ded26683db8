/*
 * Lets an object be flagged as Selected and then act on it through Apply.
 */
using UnityEngine;

public interface IMultiSelectable
{
	bool Selected{get;set;}

	void Apply();
}
