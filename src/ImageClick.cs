/*
 * When TapClick runs, reports its inspector-set index to whatever handler was assigned to
 * TapImage.
 */
using System;
using UnityEngine;

public class ImageClick : MonoBehaviour
{
	[SerializeField]
	private int _clickIndex;
	
	[HideInInspector]
	public Action<int> TapImage;
	
	public void TapClick()
	{
		if(TapImage != null)
			TapImage(_clickIndex);
	}
}
