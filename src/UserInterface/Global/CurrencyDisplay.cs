/*
 * Base for on-screen currency counters. Subclasses supply the amount, the products and the open
 * action, and this class writes the amount into _displayText each time the object is enabled.
 * Start turns the canvas sorting override off and then calls OnBegin, and OnDestroy calls OnEnd,
 * giving subclasses a paired start and end hook.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Purchasing;

namespace UserInterface.Global {
	public abstract class CurrencyDisplay : MonoBehaviour {
		[SerializeField]	private		Canvas				_canvasOverride		= null;
		[SerializeField]	private		GraphicRaycaster	_raycasterOverride	= null;

        [Header("Text Display")]
		[SerializeField]	private		Text				_displayText		= null;
		protected abstract List<StoreProduct> Products{ get; }
		protected abstract int Amount{ get; }

		protected abstract void OnBegin();
		protected abstract void OnEnd();
		public abstract void OpenCurrency();

		void OnEnable() {
			SetAmount( Amount );
		}
		void Start() {
			SetSortingOverride( false );
			OnBegin();
		}
		protected virtual void SetAmount( int amount ) {
			_displayText.text = amount.ToString();
		}
		void OnDestroy() {
			OnEnd();
		}

		/// <summary>
		/// Both override setters do nothing when their component is left unassigned.
		/// </summary>
		public void SetSortingOverride( bool isPushedForward ) {
			if(_canvasOverride == null) { return; }
			_canvasOverride.overrideSorting = isPushedForward;
		}
		public void SetRaycastOverride( bool isCastable ) {
			if(_raycasterOverride == null) { return; }
			_raycasterOverride.enabled = isCastable;
		}
	}
}
