/*
 * Plain serializable message with public type, senderId and payload fields. The typed constructors
 * set senderId, and payload when it is omitted, to empty strings.
 */
using System;

namespace LANTAVAN.Server.Core.LocalData
{
    [Serializable]
    public class Message
    {
        public string type, senderId, payload;
        public Message() { }
        public Message(string type){
            this.type = type;
            senderId = string.Empty;
            payload = string.Empty;
        }
        public Message(string type, string payload){
            this.type = type;
            senderId = string.Empty;
            this.payload = payload;
        }
    }
}
