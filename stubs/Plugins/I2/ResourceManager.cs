// Stand-in for I2 Localization's ResourceManager: a self-creating singleton that reads CSV text files.
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public class ResourceManager : MonoBehaviour
	{
		private static ResourceManager mInstance;

		public static ResourceManager pInstance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject("I2ResourceManager");
					mInstance = go.AddComponent<ResourceManager>();
					DontDestroyOnLoad(go);
				}
				return mInstance;
			}
		}

		/// <summary>
		/// The text of "folder + name + .csv", else of "folder + name"; empty when neither exists.
		/// </summary>
		public string ReadCSV(string name, string folder)
		{
			string path = Path.Combine(folder, name + ".csv");
			if (!File.Exists(path))
				path = Path.Combine(folder, name);
			if (!File.Exists(path))
			{
				Debug.LogError("CSV not found: " + folder + name);
				return string.Empty;
			}
			return File.ReadAllText(path);
		}
	}
}
