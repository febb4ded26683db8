/*
 * Parse user record that joins the player's account fields to six nested server objects. These are
 * game state, wallet, support, messages, user info and achievements. The object is built from a
 * LocalData.User, or an existing one is refreshed through Populate, which updates nested objects
 * that exist and creates any that are missing. IsValid reports whether all six nested objects are
 * present. IsChanged is a dirty flag that NewChanges sets and AcceptChanges clears. The IObject
 * and IUser members are explicit interface implementations that forward to the ParseUser
 * properties.
 */
using System;
using Parse;
using LocalGameState = LANTAVAN.Server.Core.LocalData.GameState;
using LocalMessages = LANTAVAN.Server.Core.LocalData.Messages;
using LocalSupport = LANTAVAN.Server.Core.LocalData.Support;
using LocalUserInfo = LANTAVAN.Server.Core.LocalData.UserInfo;
using LocalUser = LANTAVAN.Server.Core.LocalData.User;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("_User")]
  public class User : ParseUser, IObject, IUser
  {
    public User()
    { }

    /// <summary>
    /// Creates a new nested server object for each part of the local user. The local user and each
    /// of its nested parts must be non-null, because the nested constructors read from them.
    /// </summary>
    public User(LocalData.User localUser)
    {
      Username = localUser.Username;
      SocialNetworkId = localUser.SocialNetworkId;
      LastSession = localUser.LastSession;
      ModifiedAt = localUser.ModifiedAt;
      GameState = new GameState(localUser.GameState);
      Wallet = new Wallet(localUser.Wallet);
      Support = new Support(localUser.Support);
      Messages = new Messages(localUser.Messages);
      UserInfo = new UserInfo(localUser.UserInfo);
      Achievement = new ServerAchievement(localUser.Achievement);
    }

    [ParseFieldName("socialNetworkId")]
    public string SocialNetworkId
    {
      get { return GetProperty<string>("SocialNetworkId"); }
      set { SetProperty(value, "SocialNetworkId"); }
    }

    [ParseFieldName("lastSession")]
    public DateTime LastSession
    {
      get { return GetProperty<DateTime>("LastSession"); }
      set { SetProperty(value, "LastSession"); }
    }

    [ParseFieldName("modifiedAt")]
    public DateTime ModifiedAt
    {
      get { return GetProperty<DateTime>("ModifiedAt"); }
      set { SetProperty(value, "ModifiedAt"); }
    }

    [ParseFieldName("gameState")]
    public GameState GameState
    {
      get { return GetProperty<GameState>("GameState"); }
      set { SetProperty(value, "GameState"); }
    }

    [ParseFieldName("wallet")]
    public Wallet Wallet
    {
      get { return GetProperty<Wallet>("Wallet"); }
      set { SetProperty(value, "Wallet"); }
    }

    [ParseFieldName("support")]
    public Support Support
    {
      get { return GetProperty<Support>("Support"); }
      set { SetProperty(value, "Support"); }
    }

    [ParseFieldName("messages")]
    public Messages Messages
    {
      get { return GetProperty<Messages>("Messages"); }
      set { SetProperty(value, "Messages"); }
    }

    [ParseFieldName("userInfo")]
    public UserInfo UserInfo
    {
      get { return GetProperty<UserInfo>("UserInfo"); }
      set { SetProperty(value, "UserInfo"); }
    }

    [ParseFieldName("achievement")]
    public ServerAchievement Achievement
    {
      get { return GetProperty<ServerAchievement>("Achievement"); }
      set { SetProperty(value, "Achievement"); }
    }

    /// <summary>
    /// Only NewChanges and AcceptChanges change this flag inside this class. No save or populate
    /// call here updates it.
    /// </summary>
    public bool IsChanged { get; set; }

    public void AcceptChanges()
    { IsChanged = false; }

    public void NewChanges()
    { IsChanged = true; }

    /// <summary>
    /// Returns true only when all six nested objects are set. For example, a user loaded with no
    /// wallet reports false even if every other part is present.
    /// </summary>
    public bool IsValid()
    {
      bool invalid = GameState == null || Wallet == null || Support == null || Messages == null || UserInfo == null || Achievement == null;
      return !invalid;
    }

    public void Translate(IObject obj)
    { throw new NotImplementedException(); }


    /// <summary>
    /// Copies only the four top-level account fields. The nested objects are left untouched, unlike
    /// Populate.
    /// </summary>
    public void Translate(LocalData.User localUser)
    {
      Username = localUser.Username;
      SocialNetworkId = localUser.SocialNetworkId;
      LastSession = localUser.LastSession;
      ModifiedAt = localUser.ModifiedAt;
    }

    /// <summary>
    /// Updates a user in place. Nested objects that already exist are refreshed through their own
    /// Populate, which keeps the same server objects. A missing nested object is replaced by a new
    /// one built from the local data.
    /// </summary>
    public void Populate(LocalData.User localUser)
    {
      Username = localUser.Username;
      SocialNetworkId = localUser.SocialNetworkId;
      LastSession = localUser.LastSession;
      ModifiedAt = localUser.ModifiedAt;

      if (GameState != null)
      { GameState.Populate(localUser.GameState); }
      else
      { GameState = new GameState(localUser.GameState); }

      if (Wallet != null)
      { Wallet.Populate(localUser.Wallet); }
      else
      { Wallet = new Wallet(localUser.Wallet); }

      if (Support != null)
      { Support.Populate(localUser.Support); }
      else
      { Support = new Support(localUser.Support); }

      // Messages has no update branch. An existing Messages object keeps its unread list, and the
      // local messages are used only when none is present.
      if (Messages == null)
      { Messages = new Messages(localUser.Messages); }

      if (UserInfo != null)
      { UserInfo.Populate(localUser.UserInfo); }
      else
      { UserInfo = new UserInfo(localUser.UserInfo); }

      if (Achievement != null)
      { Achievement.Populate(localUser.Achievement); }
      else
      { Achievement = new ServerAchievement(localUser.Achievement); }
    }

    /// <summary>
    /// These explicit implementations let code that holds IUser or IObject read and write the user
    /// without depending on ParseUser itself.
    /// </summary>
    string IUser.Username
    {
      get { return Username; }
      set { Username = value; }
    }

    string IObject.ObjectId
    {
      get { return ObjectId; }
      set { ObjectId = value; }
    }
    DateTime? IObject.CreatedAt { get { return CreatedAt; } }

    DateTime? IObject.UpdatedAt { get { return UpdatedAt; } }
  }
}
