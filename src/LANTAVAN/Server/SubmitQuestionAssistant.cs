/*
 * Builds a support question record from device and user details, saves it through ApiAssistant,
 * and reports the outcome as a success flag plus an error string. The public overload only
 * constructs the SubmitQuestion. The private overload performs the save and, on failure, logs a
 * warning before passing saveResult.error to the callback.
 */
#region Imports

using System.Collections.Generic;
using System;
using LANTAVAN.Server.Core.ServerData;
using UnityEngine;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using SubmitQuestion = LANTAVAN.Server.Core.ServerData.SubmitQuestion;
#endregion //Imports

namespace LANTAVAN.Server
{
    public class SubmitQuestionAssistant
    {
        #region Public methods
        public static void Save(List<string> images, string phoneType, string netType, string model, string os, string userId, string questType, string desc, Action<bool, string> callBack)
        {
            SubmitQuestion submit = new SubmitQuestion(images, phoneType, netType, model, os,  userId, questType, desc);
            Save(submit, callBack);
        }
        /// <summary>
        /// If the record is null, the method returns without ever calling callback.
        /// </summary>
        private static void Save(SubmitQuestion SubmitQuestion, System.Action<bool, string> callback)
        {
            if (SubmitQuestion == null)
            {
                return;
            }
            ApiAssistant.SaveServerObject(SubmitQuestion, saveResult =>
            {
                if (!saveResult.isSuccessful)
                {
                    Debug.LogWarning("SubmitQuestionAssistant : save() - Failed to save message object : " + saveResult.error);
                    if (callback != null)
                        callback(saveResult.isSuccessful, saveResult.error);
                }
                else
                {
                    // On success the callback's error string is string.Empty, whatever
                    // saveResult.error holds.
                    if (callback != null)
                        callback(saveResult.isSuccessful, string.Empty);                   
                }
            });
        }
        #endregion //Public methods
    }
}
