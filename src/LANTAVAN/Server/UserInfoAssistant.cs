/*
 * Gives static access to the current user's profile fields and to the word lists used to fill
 * them. The profile properties read and write straight through UserAssistant.User.UserInfo, and
 * both UpdateInfo overloads mark that record changed and then save. Gender and constellation lists
 * come from newline-separated localized strings, while names and banned words come from CSV files.
 * All four are cached in static fields and reloaded whenever the cache is null or empty.
 */
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using System.Collections.Generic;

namespace LANTAVAN.Server
{
    /// <summary>
    /// 用户信息帮助者
    /// </summary>
    public static class UserInfoAssistant
    {
		#region 字段
		private static List<Sprite> _headImageList;
		private static List<string> _genderList;
		private static List<string> _constellationList;
		private static List<string> _userFirstName;
		private static List<string> _userLastName;
		private static List<string> _illegalWordList;
		#endregion

		#region 属性
		/// <summary>
		/// Reads UserAssistant.User on every access, so each profile property below needs a loaded
		/// user.
		/// </summary>
		public static UserInfo UserInfo { get { return UserAssistant.User.UserInfo; } }
		public static string UserName { get { return UserInfo.UserName;} set {UserInfo.UserName = value;} }
		public static string Gender{ get { return UserInfo.Gender; } set { UserInfo.Gender = value; } }
		public static string Constellation{ get { return UserInfo.Constellation; } set { UserInfo.Constellation = value; } }
		public static int Age{ get { return UserInfo.Age; } set { UserInfo.Age = value; } }
		public static string HeadImage{ get {return UserInfo.HeadImage;} set {UserInfo.HeadImage = value;}}

		public static List<Sprite> HeadImageList{ get { return _headImageList; } set { _headImageList = value; } }
		public static List<string> GenderList
		{
			get
			{
				// Because of the Count check, an empty cache counts as unloaded, so an empty
				// localized string is fetched and split again on every read.
				if (_genderList != null && _genderList.Count > 0)
					return _genderList;
				string genderList = LocalizationMediator.Localize("userInfoGenderList");
				_genderList = new List<string>(genderList.Split('\n'));
				return _genderList;
			}
		}
		public static List<string> ConstellationList
		{
			get
			{
				if (_constellationList != null && _constellationList.Count>0)
					return _constellationList;
				string constellationList = LocalizationMediator.Localize("useInfoConstellationList");
				_constellationList = new List<string>(constellationList.Split('\n'));
				return _constellationList;
			}
		}

		public static List<string> UserFirstName
		{
			get
			{
				if (_userFirstName != null && _userFirstName.Count > 0)
					return _userFirstName;
				ReadNameCSV ();
				return _userFirstName;
			}
		}
		public static List<string> UserLastName
		{
			get
			{
				if (_userLastName != null && _userLastName.Count > 0)
					return _userLastName;
				ReadNameCSV ();
				return _userLastName;
			}
		}
		public static string GetRandomName
		{
			get
			{
				string randomName=string.Empty;
				if (UserFirstName.Count > 0)
					randomName += UserFirstName [UnityEngine.Random.Range(0,UserFirstName.Count)];
				if (UserLastName.Count > 0)
					randomName += UserLastName[UnityEngine.Random.Range(0,UserLastName.Count)];

				return randomName;
			}
		}

		private static List<string> IllegalWordList
		{
			get
			{
				if (_illegalWordList != null && _illegalWordList.Count > 0)
					return _illegalWordList;
				ReadIllegalWordCSV ();
				return _illegalWordList;
			}
		}

		#endregion
		public static string GetGender (int index)
		{
			// An index at or past the end returns an empty string.
			if(GenderList.Count>index)
				return GenderList[index];
			return string.Empty;
		}

		public static string GetConstellation (int index)
		{
			if(ConstellationList.Count>index)
				return ConstellationList[index];
			return string.Empty;
		}

		public static bool IsIllegal(string str)
		{
			// Matches substrings, so any text that contains a listed word anywhere counts as
			// illegal; the loop returns on the first hit.
			for( int i = 0; i < IllegalWordList.Count; i++)
			{
				if(str.Contains(IllegalWordList[i]))
					return true;
			}
			return false;
		}

		private static void ReadNameCSV()
		{
			_userFirstName = new List<string>();
			_userLastName = new List<string> ();
			string nameCSV = I2.Loc.ResourceManager.pInstance.ReadCSV ("NickNameCSV", Application.dataPath + "/Resources/");
			string[] rowArray= nameCSV.Split('\n');
			// Row 0 is skipped as a header.
			for(int i= 1; i<rowArray.Length; i++)
			{
				string[] columnArray= rowArray[i].Split(',');
				for(int j=0;j<columnArray.Length;j++)
					if (!string.IsNullOrEmpty (columnArray [j]))
					{
						// Columns 0 to 4 feed first names and columns 5 onward feed last names.
						// For a row a,b,c,d,e,f,g the first-name list gets a to e and the
						// last-name list gets f and g; empty cells are skipped.
						if(j>4)
							_userLastName.Add(columnArray[j]);
						else
							_userFirstName.Add(columnArray[j]);
					}
			}
		}
		private static void ReadIllegalWordCSV()
		{
			_illegalWordList = new List<string> ();
			string illegalFile = I2.Loc.ResourceManager.pInstance.ReadCSV ("IllegalWordCSV", Application.dataPath + "/Resources/");
			string[] rowArray= illegalFile.Split('\n');
			// Unlike the name file, every non-empty cell in every row after the header becomes one
			// banned word, whatever its column.
			for(int i= 1; i<rowArray.Length; i++)
			{
				string[] columnArray= rowArray[i].Split(',');
				for(int j=0;j<columnArray.Length;j++)
					if (!string.IsNullOrEmpty (columnArray [j]))
						_illegalWordList.Add(columnArray[j]);
			}
		}

        /// <summary>
        /// 上传
        /// </summary>
        public static void UpdateInfo(string userName, string gender, string constellation, int age)
        {
            UserName = userName;
            Gender = gender;
            Constellation = constellation;
            Age = age;
            // NewChanges marks the record as changed before Save writes the user.
            UserInfo.NewChanges();
            UserAssistant.Save(true, null);
        }

		public static void UpdateInfo(string headImage)
		{
			HeadImage = headImage;
			UserInfo.NewChanges();
			UserAssistant.Save(true, null);
		}

    }
}
