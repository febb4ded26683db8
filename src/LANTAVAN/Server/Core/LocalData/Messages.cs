/*
 * Local copy of a server Messages record: Translate takes the id and timestamps, and Unread is
 * copied into a new list, empty when the server value is null.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;
    using LANTAVAN.Server.Core.ServerData;

    [Serializable]
    public class Messages : LocalObject
    {
        public Messages()
        {
        }

        public Messages(ServerData.Messages serverMessages)
        {
            Translate(serverMessages);
            Unread = serverMessages.Unread != null ?
                     new List<string>(serverMessages.Unread) : new List<string>();
        }

        public List<string> Unread { get; set; }
    }
}
