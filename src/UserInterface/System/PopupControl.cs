/*
 * Links a popup's UI to its Popup through a reference that can be set only once, and routes Escape
 * to Close, which ends that Popup.
 */
using UnityEngine;

namespace UserInterface.System
{
	//the control base used by popups
	public class PopupControl : UiControl
	{
		private Popup _base;
		
		public Popup Base {
			get {
				return _base;
			}
			set {
				// Later assignments are ignored, so the first Popup to claim the control keeps it.
				if (_base != null) {
					return;	
				}
				_base = value;
			}
		}
		
		public T GetPopup<T>() where T : Popup
		{
			return Base as T;
		}
		
		public virtual void BeginPopup()
		{
			
		}
		
		public virtual void Close()
		{
			if (Base != null) {
				Base.End();
			}
		}
		
		public virtual void Escape()
		{
			Close();
		}
	}
}
