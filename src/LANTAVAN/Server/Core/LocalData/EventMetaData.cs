/*
 * Converts a server event metadata record into the local EventMetaData type, copying its name,
 * type, start and end dates, platforms and data string.
 */
using System;
using System.Collections.Generic;
using ServerEventMetaData = LANTAVAN.Server.Core.ServerData.EventMetaData;

namespace LANTAVAN.Server.Core.LocalData
{
    public class EventMetaData : LocalObject
    {
        public EventMetaData() {}

        public EventMetaData(ServerEventMetaData serverMetaData){
            Translate(serverMetaData);
            Name = serverMetaData.Name;
            Type = serverMetaData.Type;
            Start = serverMetaData.Start;
            End = serverMetaData.End;
            // Platforms must not be null here, because the List<string> constructor throws
            // ArgumentNullException on a null collection.
            Platforms = new List<string>(serverMetaData.Platforms);
            Data = serverMetaData.Data;
        }

        public string Name { get; set; }
        public int Type { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public List<string> Platforms { get; set; }
        public string Data { get; set; }
    }
}
