/*
 * Local copy of a user account, built from the server User by copying its scalar fields and
 * converting each of its six nested server objects into the local counterpart. Change tracking
 * covers the whole graph. HasChanges reports the user's own IsChanged flag or that of any nested
 * object. ClearChanges calls AcceptChanges on the same seven objects.
 */
using System;
using UnityEngine;
using ServerUser = LANTAVAN.Server.Core.ServerData.User;

namespace LANTAVAN.Server.Core.LocalData
{
    [Serializable]
    public class User : LocalObject, IObject, IUser
    {
        #region Fields

        [SerializeField] private string _username;
        [SerializeField] private string _socialNetworkId;
        [SerializeField] private GameState _gameState;
        [SerializeField] private Wallet _wallet;
        [SerializeField] private Messages _messages;
        [SerializeField] private UserInfo _userInfo;
        [SerializeField] private Support _support;
        [SerializeField] private LocalAchievement _achievement;

        #endregion

        #region // Constructors

        public User(){}

        /// <summary>
        /// Each nested converter dereferences its server object; GameState, for instance, reads its
        /// Boosters list. A null nested object on serverUser is therefore not tolerated.
        /// </summary>
        public User(ServerUser serverUser)
        {
            Translate(serverUser);
            Username = serverUser.Username;
            // The SocialNetworkId setter sets IsChanged, so a newly converted user reports
            // HasChanges true until ClearChanges runs.
            SocialNetworkId = serverUser.SocialNetworkId;
            ModifiedAt = serverUser.ModifiedAt;
            SocialNetworkId = serverUser.SocialNetworkId;
            LastSession = serverUser.LastSession;
            ModifiedAt = serverUser.ModifiedAt;
            GameState = new GameState(serverUser.GameState);
            Wallet = new Wallet(serverUser.Wallet);
            Support = new Support(serverUser.Support);
            Messages = new Messages(serverUser.Messages);
            UserInfo = new UserInfo(serverUser.UserInfo);
            Achievement = new LocalAchievement(serverUser.Achievement);
        }

        #endregion

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string SocialNetworkId
        {
            get { return _socialNetworkId; }
            set
            {
                IsChanged = true;
                _socialNetworkId = value; 
            }
        }

        public DateTime LastSession { get; set; }

        public DateTime ModifiedAt { get; set; }

        public GameState GameState
        {
            get { return _gameState; }
            set { _gameState = value; }
        }

        public Wallet Wallet
        {
            get { return _wallet; }
            set { _wallet = value; }
        }

        public Messages Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }

        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        public Support Support
        {
            get { return _support; }
            set { _support = value; }
        }

        public LocalAchievement Achievement
        {
            get { return _achievement; }
            set { _achievement = value; }
        }

        /// <summary>
        /// The || chain stops at the first true flag. When no flag is set, it reads every nested
        /// object, so all six must be non-null. They are after the converting constructor, but not
        /// after the parameterless one.
        /// </summary>
        public bool HasChanges()
        {
          bool result = IsChanged         ||
                  GameState.IsChanged   ||
                  Wallet.IsChanged      ||
                  Messages.IsChanged    ||
                  Support.IsChanged     ||
                  UserInfo.IsChanged    ||
                  Achievement.IsChanged;

          return result;
        }

        /// <summary>
        /// Resets the seven flags that HasChanges reads, by calling AcceptChanges on the user and
        /// then on each nested object.
        /// </summary>
        public void ClearChanges()
        {
          AcceptChanges();
          GameState.AcceptChanges();
          Wallet.AcceptChanges();
          Messages.AcceptChanges();
          Support.AcceptChanges();
          UserInfo.AcceptChanges();
          Achievement.AcceptChanges();
        }
    }
}
