/*
 * Server social calls: fetch SocialData for a list of friend ids, fetch messages, and send one
 * message to several recipients, each reporting a Result.
 */
using System;
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;

namespace SocialModule
{
  public interface ISocialServer
  {
    void RetrieveFriendData(List<string> friendIds, Action<Result, List<SocialData>> callback);
    void RetrieveMessages(Action<Result, List<Message>> callback);
    void SendMessage(List<string> recipients, Message message, Action<Result> callback);
  }
}
