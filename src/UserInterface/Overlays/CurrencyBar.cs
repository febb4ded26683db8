using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using UserInterface.Global;

namespace UserInterface.Overlays
{
	/// <summary>
	/// Overlay showing the player's coins, lives and diamonds, reached through a lazily found or
	/// created singleton.
	/// </summary>
	public class CurrencyBar : UiControl
	{
		/// <summary>
		/// The numeric value of each entry indexes _currencyDisplays, so the order here must match
		/// the order of the serialized array.
		/// </summary>
		public enum DisplayType
		{
			Coins,
			Lives,
			Diamonds
		}

		#region Attributes

		[SerializeField]
		private CanvasGroup _group;

		[SerializeField]
		private Animator _barAnimator;

		[SerializeField]
		private CurrencyDisplay[] _currencyDisplays;

		/// <summary>
		/// Count of outstanding sorting-override requests per display; every display starts at
		/// zero.
		/// </summary>
		private Dictionary<DisplayType, int> _displayRequests = new Dictionary<DisplayType, int>()
	    {
			{ DisplayType.Diamonds, 0 },
			{ DisplayType.Lives, 0 },
			{ DisplayType.Coins, 0 },
	    };
		#endregion

		#region active properties

		// singleton
		private static CurrencyBar _instance;
		public static CurrencyBar Instance
		{
			get
			{
				// Lookup order: the cached instance, then any bar already in the scene, then a
				// fresh copy of the "Ui_CurrencyBar" resource. Null is returned only when the last
				// step fails.
				if(_instance != null)
				{
					return _instance;
				}

				// find one
				_instance = UnityEngine.Object.FindObjectOfType<CurrencyBar>();
				if(_instance != null) 
				{
					return _instance;
				}

				// none found, so then create a new one
				CurrencyBar prefab = UnityEngine.Resources.Load<CurrencyBar>("Ui_CurrencyBar");
				if(prefab == null)
				{
					Debug.LogError("No currency bar resource! Critial UI failure.");
					return null;
				}

				_instance = MainCanvas.Add<CurrencyBar>(prefab, UiDepth.Overlay, "CurrencyBar");
				if(_instance == null)
				{
					Debug.LogError("Currency bar resource could not be added to the canvas!");
					return null;
				}
				_instance.Init();
				return _instance;
			}
		}
		#endregion

		#region active methods

		// returns true when the currency bar is currently shown
		public bool IsShown()
		{
			// Visibility is read from interactable, because Show sets it whether the bar fades
			// through the animator or by alpha.
			return _group.interactable;
		}

		public void Show(bool isShown = true)
		{
			_group.interactable = isShown;
			_group.blocksRaycasts = isShown;

			// With no animator the alpha is switched at once; otherwise the "Show" animator
			// parameter drives the transition.
			if(_barAnimator == null)
			{
				_group.alpha = isShown ? 1f : 0f;
			}
			else
			{
				_barAnimator.SetBool("Show", isShown);
			}
		}

		public void Hide(bool isHidden = true)
		{
			Show(!isHidden);
		}
		#endregion

		#region passive methods

		private void Init()
		{
			
		}

		// request to override sorting. if enabled, set it up on the visible currency bar. otherwise, revert back to usual sorting
		// uses requests so multiple popups can request at once without disabling the behaviour on other popups.
		public void OverrideSorting(DisplayType display, bool shouldOverride)
		{
			// A display with no entry in the array is ignored, so a bar built with fewer displays
			// still works.
			int index = (int)display;
			if(_currencyDisplays == null || _currencyDisplays.Length <= index)
			{
				return;
			}

			if(!_displayRequests.ContainsKey(display))
			{
				return;
			}

			// The first request turns the override on and each later one just adds to the count;
			// it is turned off only when the count drops from one. For example, two popups asking
			// gives a count of 2, and the first release leaves the override on at 1.
			if(_displayRequests[display] > 0 && shouldOverride)
			{
				_displayRequests[display] ++;
			}
			else if(_displayRequests[display] > 1 && !shouldOverride)
			{
				_displayRequests[display] --;
			}
			else
			{
				_currencyDisplays[index].SetSortingOverride(shouldOverride);
				_displayRequests[display] = shouldOverride ? 1 : 0;
			}
		}
		
		// if this is the active bar and is set to not be castable, some buttons might not work.
		public void OverrideRaycasting(DisplayType display, bool isCastable)
		{
			// No counting here, so the most recent call always wins.
			int index = (int)display;
			if(_currencyDisplays == null || _currencyDisplays.Length <= index)
			{
				return;
			}
			_currencyDisplays[index].SetRaycastOverride(isCastable);
		}
		#endregion

	}
}
