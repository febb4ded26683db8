/*
 * Stores a target and a method name, and during play sends that method name to the target with the
 * sender as its argument.
 */
using UnityEngine;

namespace I2.Loc
{
	[System.Serializable]
	public class EventCallback
	{
		public MonoBehaviour	Target;
		public string			MethodName = string.Empty;

		public void	Execute( Object Sender = null )
		{
			if (Target && Application.isPlaying)
				Target.SendMessage (MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
