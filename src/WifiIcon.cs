/*
 * Shows a foreground wifi icon through a fading canvas group, then hides it 3.06 seconds later.
 * The instance is found in the scene or created from the "Ui_WifiIcon" resource on first use and
 * starts hidden. While the auto-hide timer runs, ShowIcon ignores every call, including hide
 * requests, until the timer clears.
 */
using UnityEngine;
using UserInterface.System;
using System.Collections;

public class WifiIcon : UiControl
{
    #region Attributes

    [SerializeField]
	private LerpCanvasGroup _canvasGroup;

	/// <summary>
	/// Static marker for the running auto-hide; while it is non-null, ShowIcon returns without
	/// doing anything.
	/// </summary>
	private static Coroutine _animationCoroutine;
	#endregion

	#region active properties

	private static WifiIcon _instance = null;
	public static WifiIcon Instance
	{
		get
		{
			if(_instance != null)
			{
				return _instance;
			}

			// Cleared before locating or creating an instance, so a marker left from an earlier
			// instance cannot block the new one.
			_animationCoroutine = null;

			// find one
			_instance = UnityEngine.Object.FindObjectOfType<WifiIcon>();
			if(_instance != null)
			{ 
				return _instance;
			}

			// none found, so then create a new one
			WifiIcon resource = UnityEngine.Resources.Load<WifiIcon>("Ui_WifiIcon");
			if(resource == null)
			{
				Debug.LogError("No wifi icon resource found!");
				return null;
			}

			_instance = UserInterface.System.MainCanvas.Add<WifiIcon>(resource, UserInterface.System.UiDepth.Foreground, "WifiIcon");
			if(_instance == null)
			{
				Debug.LogError("Wifi icon resource could not be added to the canvas!");
				return null;
			}

			_instance._canvasGroup.SetVisibleInstant(false);
			return _instance;
		}
	}
    
    public void ShowIcon(bool isShown)
    {
		if(_animationCoroutine != null)
		{
			return;
		}

        _canvasGroup.SetVisible(isShown);

		if(isShown)
		{
			// Only showing starts the timer; hiding with no timer running just fades the icon out.
			_animationCoroutine = StartCoroutine(WaitForClose());
		}
    }
	#endregion

	#region active methods

	public static void Show(bool isShown = true)
	{
		WifiIcon instance = WifiIcon.Instance;

		if(instance == null)
		{
			return;
		}

		instance.ShowIcon(isShown);
	}
		
	#endregion

	/// <summary>
	/// Fades out after the delay and clears the marker so the next ShowIcon call takes effect.
	/// </summary>
	private IEnumerator WaitForClose()
	{
		yield return new WaitForSeconds(3.06f);
		_canvasGroup.SetVisible(false);
		_animationCoroutine = null;
	}

}
