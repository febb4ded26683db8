/*
 * Adapts GameStateAssistant and MessageAssistant to the SocialModule.ISocialServer callback shape.
 * Each method starts an asynchronous fetch or send. Inside that callback it builds a fresh
 * SocialModule.Result, copies the error across only on failure, and invokes the caller's callback
 * only if it is not null. Friend game states are reduced to SocialData records that carry only
 * stars, scores and restaurant data.
 */
#region Imports

using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;
using Message = LANTAVAN.Server.Core.LocalData.Message;
#endregion //Imports

namespace LANTAVAN.Server
{
    public class SocialAssistant : SocialModule.ISocialServer
    {
        #region Public methods

        /// <summary>
        /// On failure the callback still receives a list, empty rather than null, together with
        /// result.error; on success the error is left at its default.
        /// </summary>
        public void RetrieveFriendData(List<string> friendIds, System.Action<SocialModule.Result, List<SocialData>>
            callback)
        {
            GameStateAssistant.RetrieveFriends(friendIds, fetchResult =>
            {
                List<SocialData> friendData = new List<SocialData>();
                var result = new SocialModule.Result();
                if (fetchResult.isSuccessful)
                {
                    // The payload is copied into a new list before indexing, so an empty payload
                    // yields an empty friendData.
                    List<GameState> fetchedFriends = new List<GameState>(fetchResult.payload);
                    for (int i = 0; i < fetchedFriends.Count; i++)
                    {                       
                        SocialData data = new SocialData()
                        {
                            Stars = fetchedFriends[i].Stars,
                            Scores = fetchedFriends[i].Scores,
                            Restaurant = fetchedFriends[i].RestaurantData
                        };
                        friendData.Add(data);
                    }
                }
                else
                {
                    result.error = fetchResult.error;
                }
          
                if (callback != null){
                    callback(result, friendData);
            }
        });
    }

        /// <summary>
        /// Unlike RetrieveFriendData, the fetched payload is passed through unchanged even on
        /// failure, so the caller gets whatever list the fetch returned alongside result.error.
        /// </summary>
        public void RetrieveMessages(System.Action<SocialModule.Result, List<Message>> callback)
        {
            MessageAssistant.FetchMessages(fetchResult =>
            {
                var result = new SocialModule.Result();
                if (!fetchResult.isSuccessful)
                {
                    result.error = fetchResult.error;
                }
                if (callback != null)
                {
                    callback(result, fetchResult.payload);
                }
            });
        }

        /// <summary>
        /// The arguments are forwarded in a different order: MessageAssistant.SendMessage takes the
        /// message before the recipients.
        /// </summary>
        public void SendMessage(List<string> recipients, Message message, System.Action<SocialModule.Result> callback)
        {
            MessageAssistant.SendMessage(message, recipients, sendResult =>
            {
                var result = new SocialModule.Result();
                if (!sendResult.isSuccessful)
                {
                    result.error = sendResult.error;
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }
        #endregion //Public methods
    }

}
