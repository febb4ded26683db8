using UnityEngine;

/// <summary>
/// Optional extension shown inside a GenericPopup or a tip. It is told when its popup opens and
/// closes, and plays the "Open" and "Close" triggers of its animator, when it has one.
/// </summary>
public class GenericExtPrefab : MonoBehaviour
{
	[SerializeField]
	protected Animator _animator;

	public virtual void TriggerOpen()
	{
		if (_animator != null)
		{
			_animator.SetTrigger("Open");
		}
	}

	public virtual void TriggerClose()
	{
		if (_animator != null)
		{
			_animator.SetTrigger("Close");
		}
	}
}
