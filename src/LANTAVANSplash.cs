/*
 * Waits secondsToWait seconds after Start, then loads the scene at build index sceneToLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LANTAVANSplash : MonoBehaviour
{
	public int sceneToLoad = 1;
	public float secondsToWait = 1;

	void Start ()
	{
		StartCoroutine (WaitThenLoad());
	}
	
	IEnumerator WaitThenLoad()
	{
		yield return new WaitForSeconds(secondsToWait);
		SceneManager.LoadScene(sceneToLoad);
	}
}
