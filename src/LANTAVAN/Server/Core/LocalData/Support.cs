/*
 * Local copy of a server Support record: Translate takes identity and timestamps, Version is
 * assigned, and Devices is copied into a new list, empty when the server has none.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Support : LocalObject
    {
        public Support()
        {
        }

        public Support(ServerData.Support serverSupport)
        {
            Translate(serverSupport);
            Version = serverSupport.Version;
            Devices = serverSupport.Devices != null ?
                      new List<string>(serverSupport.Devices) : new List<string>();
        }

        public string Version { get; set; }

        public List<string> Devices { get; set; }
    }
}
