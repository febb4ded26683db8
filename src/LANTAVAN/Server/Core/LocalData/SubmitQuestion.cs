/*
 * Local copy of a submitted question record: identity and timestamps via Translate, the image list
 * copied (null becomes empty), and the device, network, OS, user, type and description strings
 * assigned as given.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class SubmitQuestion : LocalObject
    {
        public SubmitQuestion()
        {
        }

        /// <summary>
        /// Only a server-side source is accepted here; the parameterless constructor leaves every
        /// field at its default.
        /// </summary>
        public SubmitQuestion(ServerData.SubmitQuestion submitQuestion)
        {
            Translate(submitQuestion);
            Images = submitQuestion.Images != null ?
                     new List<string>(submitQuestion.Images) : new List<string>();
            PhoneType = submitQuestion.PhoneType;
            NetType = submitQuestion.NetType;
            Model = submitQuestion.Model;
            OS = submitQuestion.OS;
            UserId = submitQuestion.UserId;
            QuestType = submitQuestion.QuestType;
            Desc = submitQuestion.Desc;
        }

        /// <summary>
        /// A new list, independent of the server object's.
        /// </summary>
        public List<string> Images { get; set; }

        public string PhoneType { get; set; }

        public string NetType { get; set; }

        public string Model { get; set; }

        public string OS { get; set; }

        public string UserId { get; set; }

        public string QuestType { get; set; }

        public string Desc { get; set; }
    }
}
