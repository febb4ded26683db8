/*
 * A stored object that also carries a settable username.
 */
namespace LANTAVAN.Server.Core
{
  public interface IUser : IObject
  {
    string Username { get; set; }
  }
}
