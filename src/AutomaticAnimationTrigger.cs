/*
 * Fires a named animator trigger once on start, unless the name is empty.
 */
using UnityEngine;

public class AutomaticAnimationTrigger : MonoBehaviour
{
	public Animator animator;
	public string trigger = string.Empty;

	private void Start()
	{
		if (trigger != string.Empty)
		{
			animator.SetTrigger(trigger);
		}
	}
}
