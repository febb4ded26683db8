/*
 * Authentication contract with state flags, a user id, Init and Login that answer through
 * callbacks, and a synchronous Logout.
 */
using System;

namespace SocialModule
{
  public interface IAuthenticate
  {
    bool Initialised { get; }
    bool IsLoggedIn { get; }
    string UserId { get; }
    void Init(Action<Result> callback);
    void Login(Action<Result, ISocialUser> callback);
    void Logout();
  }
}
