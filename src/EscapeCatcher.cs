/*
 * Keeps one persistent object that watches for Escape being released and offers it to PopupMachine
 * first, falling back to StateMachine only when no popup takes it.
 */
using UnityEngine;
using UserInterface.System;

public class EscapeCatcher : MonoBehaviour {

	private static EscapeCatcher _instance;
	
	public static void Spawn(Transform parent)
	{
		// Repeat calls are ignored, so only the first parent passed is used.
		if (_instance != null) {
			return;
		}
		GameObject newCatcher = new GameObject("EscapeCatcher");
		_instance = newCatcher.AddComponent<EscapeCatcher>();
		DontDestroyOnLoad(newCatcher);
		newCatcher.transform.SetParent(parent, false);
	}
	
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) {
			PropogateEscape();
		}
	}
	
	private void PropogateEscape()
	{
		if (PopupMachine.Escape()) {
			return;
		}
		StateMachine.Escape();
	}
}
