/*
 * At scene start, applies the frame rate target, initialises audio, then fades into InitState.
 */
using UnityEngine;
using UserInterface.System;
using UserInterface.States;

namespace Behaviour.Startup
{
	public class StartUi : MonoBehaviour
	{
		void Start()
		{
			FramerateTarget.ApplyTarget();
			AudioController.Instance.Init();
			StateMachine.FadeNewState( new InitState() );
		}
	}
}
