using UnityEngine;
using System;

namespace UserInterface.System
{
	//an abstract class used to define popup behavior
    public abstract class Popup
    {
		/// <summary>
		/// Only one listener is kept; setting another replaces it.
		/// </summary>
		private Action<Popup> _closeNotify;
		
		public void SetCloseNotify(Action<Popup> newNotify)
		{
			_closeNotify = newNotify;
		}
		
		protected abstract string UiToLoad { get; }
		
		protected virtual UiDepth Depth {
			get {
				return UiDepth.Popup;	
			}
		}
		
		//called when created
		public virtual void Begin()
		{
			SpawnUi(UiToLoad);
		}
		
		//called when closed
		public virtual void End()
		{
			// The UI is destroyed before the listener is told.
			DestroyUi();
			if (_closeNotify != null) {
				_closeNotify(this);
			}
		}
		
		protected GameObject SpawnedUi { get; set; }
		protected PopupControl SpawnedControl { get; set; }
		
		//grab whatever popup control if there is one
		protected T GetControl<T>() where T : PopupControl
		{
			return SpawnedControl as T;
		}

		//spawn the ui associated with us
		protected virtual void SpawnUi(string resourceName)
		{
			// A missing or invalid resource returns null, and the next line throws.
			SpawnedUi = MainCanvas.AddGameObject(resourceName, Depth);
			SpawnedControl = SpawnedUi.GetComponent<PopupControl>();
			if (SpawnedControl == null) {
				return;
			}
			SpawnedControl.Base = this;
			SpawnedControl.BeginPopup();
		}
		
		//destroy the ui we spawned
		private void DestroyUi()
		{
			if (SpawnedUi != null) {
				UnityEngine.Object.Destroy(SpawnedUi);
			}
		}
		
		public virtual void Escape()
		{
			if (SpawnedControl == null) {
				return;
			}
			SpawnedControl.Escape();
		}
		
		/// <summary>
		/// Routes through the control's Close so closing animations still play; without a control
		/// nothing happens.
		/// </summary>
		public void Destroy()
		{
			var control = GetControl<PopupControl>();
			if (control != null) {
				control.Close();
			}
		}
    }
}
