/*
 * Reads, writes, checks for and deletes save files with System.IO, implementing IFile. Every
 * method builds its path the same way: a non-empty customPath plus a slash, or else the persistent
 * data prefix, followed by the file name. Both writes then flag the file to skip backup.
 */
using UnityEngine;
using System.IO;

namespace LANTAVAN.Utilities
{
	public class SystemIoWrapper : IFile
	{
		/// <summary>
		/// Static, so the prefix is computed once and shared by every instance.
		/// </summary>
		private static string _saveLocationPrefix;

        public SystemIoWrapper()
        {

		}

		public void WriteToDisk(byte[] bytes, string fileName, string customPath = "")
		{
			// With customPath "Saves" and fileName "a.dat" this gives "Saves/a.dat"; an empty
			// customPath gives persistentDataPath + "/a.dat". A null customPath throws on Length.
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
			File.WriteAllBytes(savePath + fileName, bytes);
			BackupFlagManager.SetSkipBackup(savePath + fileName);
		}

        public void WriteToDisk(string str, string fileName, string customPath = "")
        {
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
            File.WriteAllText(savePath + fileName, str);
			BackupFlagManager.SetSkipBackup(savePath + fileName);
		}

		public T ReadFromDisk<T>(string fileName, string customPath = "") where T : class
		{
			// Any T other than string is read as bytes, and the as-cast returns null unless T is
			// byte[].
			if (typeof(T) == typeof(string))
				return ReadStringFromDisk(fileName, customPath) as T;
			else
				return ReadBytesFromDisk(fileName, customPath) as T;
		}

        private string ReadStringFromDisk(string fileName, string customPath = "")
        {
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
            return File.ReadAllText(savePath + fileName);
		}

		private byte[] ReadBytesFromDisk(string fileName, string customPath = "")
		{
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
			return File.ReadAllBytes(savePath + fileName);
		}


		public string GetSaveLocationPrefix()
		{
			if(string.IsNullOrEmpty(_saveLocationPrefix))
				_saveLocationPrefix = Application.persistentDataPath + "/";
			return _saveLocationPrefix;
		}

        public bool CheckFileExists(string fileName, string customPath = "")
        {
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
			return File.Exists(savePath + fileName);
		}

        public void DeleteFile(string fileName, string customPath = "")
        {
			var savePath = (customPath.Length > 0) ? customPath + "/" : this.GetSaveLocationPrefix();
			if (this.CheckFileExists(fileName, customPath))
				File.Delete(savePath + fileName);
		}
	}
}
