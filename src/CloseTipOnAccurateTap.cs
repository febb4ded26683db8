/*
 * Closes the tip when a mouse or touch release lands inside the tapArea rectangle, measured
 * through the UI camera; a release anywhere else leaves the tip open.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class CloseTipOnAccurateTap : MonoBehaviour 
{
	public TipControl control;
	public RectTransform tapArea;
	
	void Update () 
	{	
		if(!Input.GetMouseButtonUp(0))
			return;

        // The camera is looked up by path on every release, so if it is missing an error is logged
        // each time and the tip never closes.
        GameObject uiCamera = GameObject.Find("UI/UiCamera");
        if (uiCamera == null)
        {
            Debug.LogError("Tutorial requires a uiCamera in the scene");
            return;
        }

        Camera cam = uiCamera.GetComponent<Camera>();
        if (RectTransformUtility.RectangleContainsScreenPoint(tapArea, Input.mousePosition, cam))
        {
            control.Close();
        }
	}
}
