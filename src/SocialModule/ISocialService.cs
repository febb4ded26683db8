/*
 * Adds friend retrieval to authentication, answering with a Result and a list of social users.
 */
using System;
using System.Collections.Generic;

namespace SocialModule
{
  /// <summary>
  /// base line for all social networks
  /// </summary>
  public interface ISocialService : IAuthenticate
  {
    void RetrieveFriends(Action<Result, List<ISocialUser>> callback);
  }
}
