using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutiner is a lazily created singleton that lets us start coroutines from anywhere. It creates a persistent gameobject on first use
/// since unity doesn't allow you to access couroutines straight in a static way
/// </summary>
public class Coroutiner : MonoBehaviour
{
	static Coroutiner _instance;

	static Coroutiner _Instance
	{
		get
		{
			// Created on first use only; Awake then marks it DontDestroyOnLoad so later calls
			// reuse the same object across scene loads.
			if(_instance == null)
			{
				_instance = new GameObject("Coroutiner", typeof(Coroutiner)).GetComponent<Coroutiner>();
			}
			return _instance;
		}
	}

	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// As the name suggests, this function waits until next frame to call an action. Probably the most useful function since we're always needing to update things
	/// </summary>
	/// <param name="action">Action.</param>
	public static void WaitFrameThenAction(System.Action action)
	{
		_Instance.StartCoroutine(_Instance._WaitFrameThenAction(action));
	}

	public static void WaitEndOfFrameThenAction(System.Action action)
	{
		_Instance.StartCoroutine(_Instance._WaitEndOfFrameThenAction(action));
	}

	public static void WaitTimeThenAction(System.Action action, float time)
	{
		_Instance.StartCoroutine(_Instance._WaitTimethenAction(action, time));
	}

	System.Collections.IEnumerator _WaitEndOfFrameThenAction(System.Action action)
	{
		yield return new WaitForEndOfFrame();
		if(action != null)
			action();
	}

/// <summary>
/// The wait frame then action routine
/// </summary>
/// <param name="action">Action.</param>
	System.Collections.IEnumerator _WaitFrameThenAction(System.Action action)
	{
		yield return null;
		if(action != null)
			action();
	}

/// <summary>
/// The wait time then action routine
/// </summary>
/// <param name="action">Action.</param>
	System.Collections.IEnumerator _WaitTimethenAction(System.Action action, float time)
	{
		yield return new WaitForSeconds(time);
		if(action != null)
			action();
	}

	/// <summary>
	/// Using the generic T, lets us pass in any value (such as a boolean or string) and returns that. Useful for things that might return multiple types or lists
	/// </summary>
	/// <param name="toCall">To call.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="timeout">Timeout.</param>
	/// <param name="timeoutProgressReporter">Timeout progress reporter.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void AsyncWithTimeout<T>(System.Action<System.Action<T>> toCall, System.Action<bool, T> callback, int timeout,
		System.Action<float> timeoutProgressReporter = null)
	{
		_Instance.StartCoroutine(_Instance.AsyncWithTimeoutRoutine<T>(toCall, callback, timeout, timeoutProgressReporter));
	}

	IEnumerator AsyncWithTimeoutRoutine<T>(System.Action<System.Action<T>> toCall, System.Action<bool, T> callback, 
		int timeout, System.Action<float> timeoutProgressReporter)
	{
		bool returned = false;

		// The inner delegate may run synchronously, later, or after the timeout; the returned flag
		// makes sure the callback fires at most once, with false meaning a real result.
		toCall(delegate(T obj)
			{
				if(!returned)
				{
					returned = true;

					if (callback != null)
						callback(false, obj);
				}
			});

		float timer = 0f;
		// The timer grows by frame time, so the wait follows scaled game time; with a timeout of 0
		// or less the loop is skipped and the timeout callback fires at once.
		while(timer < timeout)
		{
			timer += Time.deltaTime;
			if (timeoutProgressReporter != null)
				timeoutProgressReporter(timer/timeout);
			yield return null;

			// Checked after the yield so a result that arrives during the wait ends the routine
			// without raising the timeout.
			if(returned)
				yield break;
		}

		// Set before the timeout callback so a late result from toCall is ignored rather than
		// reported a second time.
		returned = true;
		if (callback != null)
			callback(true, default(T));
	}

	public static void PlayCoroutine(IEnumerator coroutine)
	{
		_Instance.StartCoroutine(coroutine);
	}
}
