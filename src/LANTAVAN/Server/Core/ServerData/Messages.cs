/*
 * Server copy of the player's message state, holding only the list of unread entries. The second
 * constructor takes that list from the local Messages object.
 */
using System.Collections.Generic;
using MsgPack;
using Parse;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("Messages")]
  public class Messages : ServerObject
  {
    public Messages()
    {}

    public Messages(LocalData.Messages localMessages)
    {
      Unread = localMessages.Unread;
    }

    [ParseFieldName("unread")]
    public IList<string> Unread
    {
      get { return GetProperty<IList<string>>("Unread"); }
      set { SetProperty(value, "Unread"); }
    }
  }
}
