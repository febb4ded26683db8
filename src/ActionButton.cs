/*
 * A GenericButton that runs a callback set through SetAction; CallAction does nothing while no
 * callback is set.
 */
using UnityEngine;

public class ActionButton : GenericButton {
	private System.Action _action;

	public void SetAction( System.Action newAction ) {
		_action = newAction;
	}

	public void CallAction() {
		if( _action != null ) {
			_action();
		}
	}
}
