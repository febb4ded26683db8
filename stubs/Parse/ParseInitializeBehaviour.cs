// Stand-in for the Parse SDK's ParseInitializeBehaviour: the component that names the application and server.
using UnityEngine;

namespace Parse
{
	/// <summary>
	/// Read at Start, after ServerInitialization has filled the fields in its Awake. The server here is the shared store
	/// file, so the URL is only reported. (The game's own ServerInitialization creates its ThreadManager.)
	/// </summary>
	public class ParseInitializeBehaviour : MonoBehaviour
	{
		public string applicationID;
		public string serverURL;

		void Start()
		{
			Debug.Log("Parse: application " + applicationID + " (" + serverURL + ") served from " + Internal.ParseStore.DataPath);
		}
	}
}
