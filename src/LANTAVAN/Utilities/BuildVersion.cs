using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;
using UnityEngine;

namespace LANTAVAN.Utilities
{
	public static class BuildVersion
	{
		private static string Path
		{
			get
			{
				return Application.dataPath + _SAVE_PATH;
			}
		}

		private const string _SAVE_PATH = "/Resources/";

		/// <summary>
		/// The version info.
		/// </summary>
		/// <value>The VersionInfo for current platform</value>
		public static VersionInfo Version
		{
			get
			{
				if (!VersionDict.ContainsKey(GetPlatform()))
				{
					VersionDict.Add(GetPlatform(), new VersionInfo());
				}

				return VersionDict[GetPlatform()];
			}

			set
			{
				if (VersionDict.ContainsKey(GetPlatform()))
				{
					VersionDict[GetPlatform()] = value;
				}
				else
				{
					VersionDict.Add(GetPlatform(), value);
				}
			}
		}

		private static Dictionary<string, VersionInfo> _versionDict;

		private static Dictionary<string, VersionInfo> VersionDict
		{
			get
			{
				if (_versionDict == null)
				{
					TextAsset ta = Resources.Load<TextAsset>("VersionInfo");

					if (ta != null)
					{
						_versionDict = FileIO.Deserialize<Dictionary<string, VersionInfo>>(ta.text);
					}
					else
					{
						_versionDict = new Dictionary<string, VersionInfo>();
					}
				}

				return _versionDict;
			}

			set
			{
				_versionDict = value;
			}
		}

		/// <summary>
		/// Attempt to save the given version information
		/// </summary>
        public static void SetVersionInfo(VersionInfo version)
        {
            Version = version;
			SaveVersion();
		}

		/// <summary>
		/// Get the current build platform
		/// </summary>
		private static string GetPlatform()
		{
			return "Android";
		}

		private static void SaveVersion()
		{
		}
	}
}
