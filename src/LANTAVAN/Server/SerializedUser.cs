namespace LANTAVAN.Server
{
    using System;
    using LANTAVAN.Server.Core.LocalData;
    using UnityEngine;

    /// <summary>
    /// Component responsible for holding serialized data about the active user
    /// </summary>
    public class SerializedUser : MonoBehaviour
    {
        /// <summary>
        /// Static reference to only instance allowed
        /// </summary>
        public static SerializedUser instance;

        /// <summary>
        /// The local representation of the user - held so it can be read in the inspector
        /// </summary>
        [SerializeField]
        public User localUser;

        /// <summary>
        /// String value of the localUser.LastSession value
        /// </summary>
        [SerializeField]
        public string lastSession;

        /// <summary>
        /// String value of the localUser.UpdatedAt value
        /// </summary>
        [SerializeField]
        public string updatedAt;

        /// <summary>
        /// String value of the localUser.CreatedAt value
        /// </summary>
        [SerializeField]
        public string createdAt;

        /// <summary>
        /// String value of the localUser.ModifiedAt value
        /// </summary>
        [SerializeField]
        public string modifiedAt;

        /// <summary>
        /// Array version of the GameState Score list
        /// </summary>
        [SerializeField]
        public int[] scores;

        /// <summary>
        /// Array version of the GameState Star list
        /// </summary>
        [SerializeField]
        public int[] stars;

        /// <summary>
        /// Array version of the GameState Booster list
        /// </summary>
        [SerializeField]
        public int[] boosters;

        /// <summary>
        /// Array version of the EventProgress Dictionary keys
        /// </summary>
        [SerializeField]
        public string[] eventKeys;

        /// <summary>
        /// The x value of the EventProgress vector held as EventProgress Dictionary values
        /// </summary>
        [SerializeField]
        public int[] eventProgress;

        /// <summary>
        /// The y value of the EventProgress vector held as EventProgress Dictionary values
        /// </summary>
        [SerializeField]
        public int[] eventRewardIndex;

        /// <summary>
        /// Static accessor for the instance value assignment 
        /// </summary>
        public void Awake()
        {
            // Last component to wake wins this field; nothing clears it on destroy, so it can hold
            // a destroyed component.
            instance = this;
        }

        /// <summary>
        /// Takes the passed user and populates members
        /// </summary>
        /// <param name="user">User to serialize</param>
        public void Populate(User user)
        {
            // Set object
            this.localUser = user;

            // Set simple values
            this.lastSession = user.LastSession.ToString();
            // These strings exist only so the inspector can show the timestamps, since it cannot
            // display them from the user object directly.
            this.updatedAt = user.UpdatedAt.ToString();
            this.createdAt = user.CreatedAt.ToString();
            this.modifiedAt = user.ModifiedAt.ToString();

            // Set game state
            this.scores = user.GameState.Scores.ToArray();
            this.stars = user.GameState.Stars.ToArray();
            this.boosters = user.GameState.Boosters.ToArray();

            // Exception for dictionaries
            var keyList = new System.Collections.Generic.List<string>();
            var valueList = new System.Collections.Generic.List<int>();
            var yList = new System.Collections.Generic.List<int>();
            foreach (var pair in user.GameState.EventProgress)
            {
                keyList.Add(pair.Key);
                // Each vector's x goes to eventProgress and y to eventRewardIndex; entry n of all
                // three arrays describes one event.
                valueList.Add(pair.Value.x);
                yList.Add(pair.Value.y);
            }

            // Set arrays
            this.eventKeys = keyList.ToArray();
            // All three arrays come from the same loop, so their lengths always match; an empty
            // map gives three empty arrays.
            this.eventProgress = valueList.ToArray();
            this.eventRewardIndex = yList.ToArray();
        }
    }
}
