using UnityEngine;
using System;

#if !NO_UNITY
using UnityEngine;
#endif

namespace LANTAVAN.Utilities
{
	public class PlayerPrefsWrapper : IFile
	{
		public PlayerPrefsWrapper()
		{
        }

        public void WriteToDisk( string file, string fileName, string customPath = "" )
        {
            PlayerPrefs.SetString(fileName, file);
        }
        
        public void WriteToDisk( byte[] file, string fileName, string customPath = "" )
        {
            PlayerPrefs.SetString(fileName, this.StringFromBytes(file));
        }

        public T ReadFromDisk<T>(string fileName, string customPath = "") where T : class
        {
            if (typeof(T) == typeof(string))
                return PlayerPrefs.GetString(fileName) as T;
            else if (typeof(T) == typeof(byte[]))
                return this.ByteFromString(PlayerPrefs.GetString(fileName)) as T;
            else
                throw new System.Exception("Invalid retrieval type, can only return byte[] or string");
		}
		
		public string GetSaveLocationPrefix()
		{
			return string.Empty;
		}

        public bool CheckFileExists(string fileName, string customPath = "")
        {
            return PlayerPrefs.HasKey(fileName);
        }


		public void DeleteFile(string fileName, string customPath = "")
		{
			if(this.CheckFileExists(fileName, customPath))
				PlayerPrefs.DeleteKey(fileName);
		}

        private byte[] ByteFromString(string input)
        {
            return System.Text.Encoding.UTF8.GetBytes(input);
        }
        
        private string StringFromBytes(byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
