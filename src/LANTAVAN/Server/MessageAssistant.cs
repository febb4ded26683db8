/*
 * Fetches, sends and counts the current user's messages through the server API. FetchMessages
 * checks reachability first. If the user's Messages object has no server id yet, it translates the
 * local server objects before fetching. FetchServerMessages then takes the unread message strings
 * from the server, deserializes them, clears the server's unread list and saves it. Sending a
 * message and getting the message count both go through named cloud functions.
 */
using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using LANTAVAN.Server.Core;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using UnityEngine;

namespace LANTAVAN.Server
{
    public static class MessageAssistant
    {
        public static Messages Messages
        {
            get { return UserAssistant.User.Messages; }
        }

        public static void FetchMessages(Action<ServerResult<List<Message>>> callback)
        {
            if (Reachability.IsReachable(false))
            {
                // A Messages object without an ObjectId has no server record to fetch, so
                // TranslateServerObjects must run first to give it one.
                if (string.IsNullOrEmpty(UserAssistant.User.Messages.ObjectId))
                {
                    ServerAssistant.TranslateServerObjects(delegate(ServerResult translateResult)
                    {
                        if (translateResult.isSuccessful)
                        {
                            FetchServerMessages(callback);
                        }
                        else
                        {
                            // A failed translation is reported with an empty message list and the
                            // translation's status and error.
                            callback(new ServerResult<List<Message>>(false, new List<Message>(), translateResult.statusCode, translateResult.error));
                        }
                    });
                }
                else
                {
                    FetchServerMessages(callback);
                }
            }
            else
            {
                Debug.Log("MessageAssistant : FetchMessages() - No internet connection, cannot fetch messages.");
                // The no-connection result is returned with an empty list, so callers always
                // receive a non-null payload.
                callback(new ServerResult<List<Message>>(Constants.NO_CONNECTION_RESULT, new List<Message>()));
            }
        }

        private static void FetchServerMessages(Action<ServerResult<List<Message>>> callback)
        {
            Debug.Log("MessageController : FetchMessages() - Internet connection detected, fetching messages.");

            ServerResult<List<Message>> serverResult = new ServerResult<List<Message>>();
            ApiAssistant.FetchServerObject<Core.ServerData.Messages>("Messages", "objectId", UserAssistant.User.Messages.ObjectId, delegate(ServerResult<Core.ServerData.Messages> fetchResult)
            {
                List<Message> localMessages = new List<Message>();

                if (fetchResult.isSuccessful)
                {
                    Core.ServerData.Messages serverMessages = fetchResult.payload;
                    // A null unread list is treated as empty, so deserialization gets a list to
                    // work with.
                    if (serverMessages.Unread == null) { serverMessages.Unread = new List<string>(); }
                    localMessages = FileIO.DeserializeList<Message>(new List<string>(serverMessages.Unread));
                    // The unread list is cleared on the server copy before saving, so the same
                    // messages aren't returned by the next fetch.
                    serverMessages.Unread = new string[0];
                    ApiAssistant.SaveServerObject(serverMessages, delegate(ServerResult saveResult)
                    {
                        if (!saveResult.isSuccessful)
                        {
                            Debug.LogWarning("MessageAssistant : FetchMessages() - Failed to save message object : " + saveResult.error);
                            // If the save fails, its status and error are reported, but the
                            // messages already read are still delivered below.
                            serverResult.Populate(saveResult);
                        }
                        else
                        {
                            serverResult.statusCode = fetchResult.statusCode;
                            serverResult.error = fetchResult.error;
                        }
                        // The payload is set on both branches, so callers get the fetched messages
                        // whether or not the save succeeded.
                        serverResult.payload = localMessages;
                        if (callback != null)
                        {
                            callback(serverResult);
                        }
                    });
                }
                else
                {
                    serverResult.statusCode = fetchResult.statusCode;
                    serverResult.error = fetchResult.error;
                    Debug.LogWarning(string.Format("MessageAssistant : FetchMessages() - Failed with - {0} : {1}", fetchResult.statusCode, fetchResult.error));
                    serverResult.payload = localMessages;
                    if (callback != null)
                    {
                        callback(serverResult);
                    }
                }
            });
        }

        public static void SendMessage(Message message, List<string> recipients, Action<ServerResult> callback)
        {
            if (Reachability.IsReachable(false))
            {
                // The cloud function receives the user class, the field to match on, the list of
                // recipient ids and the message serialized to a string.
                Dictionary<string, object> sendMessageDictionary = new Dictionary<string, object>() 
                { 
                    { "Class", "_User" }, 
                    { "Key", "socialNetworkId" }, 
                    { "Value", recipients }, 
                    { "Message", FileIO.SerializeToString(message) } 
                }; 

                ApiAssistant.CloudFunc("sendMessage", sendMessageDictionary, callback);
            }
            else if (callback != null)
            {
                callback(Constants.NO_CONNECTION_RESULT);
            }
        }

        /// <summary>
        /// Retrieves the message count.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void GetMessageCount(Action<int> callback)
        {
            // Unlike the other calls, this one makes no reachability check. Users are matched by
            // the current username.
            Dictionary<string, object> getMessageCountDictionary = new Dictionary<string, object>() 
            { 
                { "Class", "_User" }, 
                { "Key", "username" }, 
                { "Value", UserAssistant.User.Username } 
            };

            ApiAssistant.CloudFunc<int>("fetchMessageCount", getMessageCountDictionary, delegate(ServerResult<int> result)
            {
                if (result.isSuccessful)
                {
                    Debug.Log("GetMessageCount() - Success.");
                    Debug.Log("GetMessageCount() - Message Count: " + result.payload);
                }
                else
                {
                    Debug.LogWarning(string.Format("GetMessageCount() - Failed with - {0} : {1}", result.statusCode, result.error));
                }
                // The callback receives result.payload even after a failure, once the warning has
                // been logged.
                callback(result.payload);
            });
        }
    }
}
