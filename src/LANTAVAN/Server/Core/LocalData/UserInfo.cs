/*
 * Local user profile whose name, gender, constellation, age and head image setters all set
 * IsChanged, so edits can be detected until AcceptChanges clears the flag.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Security.Cryptography;
    using UnityEngine;

    [Serializable]
    public class UserInfo : LocalObject
    {
        /// <summary>
        /// Backing fields are marked SerializeField so Unity's serializer stores them although they
        /// are private.
        /// </summary>
        [SerializeField]
        private string _userName;

        [SerializeField]
        private string _gender;

        [SerializeField]
        private string _constellation;

        [SerializeField]
        private int _age;

        [SerializeField]
        private string _headImage;

        public UserInfo()
        {
        }

        /// <summary>
        /// Values go through the property setters, so a freshly built instance already has
        /// IsChanged set; call AcceptChanges if it should count as unchanged.
        /// </summary>
        public UserInfo(ServerData.UserInfo serverUserInfo)
        {
            Translate(serverUserInfo);
            UserName = serverUserInfo.UserName;
            Gender = serverUserInfo.Gender;
            Constellation = serverUserInfo.Constellation;
            Age = serverUserInfo.Age;
            HeadImage = serverUserInfo.HeadImage;
        }

        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                // The flag is set even when the new value equals the old one; no comparison is
                // made.
                IsChanged = true;
                _userName = value;
            }
        }

        public string Gender
        {
            get
            {
                return _gender;
            }

            set
            {
                IsChanged = true;
                _gender = value;
            }
        }

        public string Constellation
        {
            get
            {
                return _constellation;
            }

            set
            {
                IsChanged = true;
                _constellation = value;
            }
        }

        public int Age
        {
            get
            {
                return _age;
            }

            set
            {
                // Any int is accepted, with no range check.
                IsChanged = true;
                _age = value;
            }
        }

        public string HeadImage
        {
            get
            {
                return _headImage;
            }

            set
            {
                IsChanged = true;
                _headImage = value;
            }
        }
    }
}
