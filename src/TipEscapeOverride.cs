/*
 * Base for components that, when placed on a tip, replace what TipControl.Escape does.
 */
using UnityEngine;

public abstract class TipEscapeOverride : MonoBehaviour 
{
	public abstract void EscapeOverride();
}
