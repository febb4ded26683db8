/*
 * Reads and updates the current user's game state: lives, restaurant data, tutorial flags,
 * per-level scores and stars, and booster counts. Scores, stars and tutorial flags are lists
 * indexed by level or set number. Writes pad these lists with zeros so that an index beyond the
 * end becomes valid. Score and star writes only ever raise a stored value, trigger achievement
 * updates, and mark the game state as changed so it gets saved. RetrieveFriends fetches other
 * users by social network id and returns one game state per requested id, in the same order.
 */
using BraleTix.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAVAN.Server;
using LANTAVAN.Server.Core;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Server.Core.ServerData;
using LANTAVAN.Utilities;
using UnityEngine;

namespace LANTAVAN.Server
{
    public static class GameStateAssistant
    {
        private static LANTAVAN.Server.Core.LocalData.GameState GameState
        {
            // The game state is looked up through UserAssistant on every access, so all members
            // act on whichever user is currently loaded.
            get { return UserAssistant.User.GameState; }
        }

        public static int Lives
        {
            get { return GameState.Lives; }
            set { GameState.Lives = value; }
        }

        public static int RestaurantSize
        {
            get { return GameState.RestaurantData.Size; }
        }

        public static int RestaurantValue
        {
            get { return GameState.RestaurantData.Value; }
        }

        public static List<string> RestaurantConfiguration
        {
            get { return GameState.RestaurantData.Configuration; }
        }

        public static List<int> CelebritiesVisited
        {
            get { return GameState.RestaurantData.CelebritiesVisited; }
        }

        public static List<int> TootsShown
        {
            get { return GameState.RestaurantData.TootsShown; }
        }

        public static void RetrieveFriends(List<string> socialNetworkIds, Action<ServerResult<List<Core.LocalData.GameState>>> callback)
        {
            ApiAssistant.FetchFriends("socialNetworkId", socialNetworkIds,
                delegate(ServerResult<List<Core.ServerData.User>> fetchResult)
                {
                    ServerResult<List<Core.LocalData.GameState>> serverResult = new ServerResult<List<Core.LocalData.GameState>>();

                    if (fetchResult.isSuccessful)
                    {
                        List<Core.ServerData.User> foundUsers = fetchResult.payload;
                        List<Core.LocalData.GameState> finalGameStates = new List<Core.LocalData.GameState>();

                        // The result has exactly one entry per requested id, in request order, so
                        // callers can pair the results with socialNetworkIds by index.
                        for (int i = 0; i < socialNetworkIds.Count; i++)
                        {
                            bool gameStateCreated = false;
                            for (int j = 0; j < foundUsers.Count && !gameStateCreated; j++)
                            {
                                // Users with a different id, or with no game state, are skipped.
                                // The first user with a matching id and a non-null game state is
                                // used.
                                if (foundUsers[j].SocialNetworkId != socialNetworkIds[i] || foundUsers[j].GameState == null)
                                {
                                    continue;
                                }
                                gameStateCreated = true;
                                finalGameStates.Add(new Core.LocalData.GameState(foundUsers[j].GameState));
                            }
                            if (!gameStateCreated)
                            {
                                // An id with no usable match gets Constants.INITIAL_GAME_STATE, so
                                // the lists stay aligned.
                                finalGameStates.Add(Constants.INITIAL_GAME_STATE);
                            }
                        }

                        serverResult.isSuccessful = true;
                        serverResult.payload = finalGameStates;
                    }
                    else
                    {
                        serverResult.isSuccessful = false;
                        serverResult.statusCode = fetchResult.statusCode;
                        serverResult.error = fetchResult.error;
                    }

                    if (callback != null)
                    {
                        callback(serverResult);
                    }
                });
        }

        public static int TutorialIndex
        {
            get { return GameState.TutorialIndex; }
            set { GameState.TutorialIndex = value; }
        }

        private static List<int> NonLinTutesComplete
        {
            get { return GameState.NonLinTutesComplete; }
            set { GameState.NonLinTutesComplete = value; }
        }

        //---------------------------
        //Begin Score Related Methods
        //---------------------------

        /// <summary>
        /// Returns true if the user has no unlocked levels.
        /// </summary>
        public static bool IsFreshAccount()
        {
            if (GameState.Scores.Count >= 1)
            {
                return false;
            }
            return true;
        }

        public static List<int> Scores
        {
            get { return GameState.Scores; }
            set { GameState.Scores = value; }
        }

        public static int RetrieveUserScore(int levelId)
        {
            // A level beyond the end of the list has no recorded score and reads as 0.
            if (levelId >= GameState.Scores.Count)
            {
                return 0;
            }

            return GameState.Scores[levelId];
        }

        public static int RetrieveUserScoreCount()
        {
            return GameState.Scores.Count;
        }

        public static void UpdateUserScore(int levelId, int score, Action callback = null)
        {
            //We need to add a dummy item in the list, to pad out the list size, so the new value
            //can be saved in the proper indexing.
            if (GameState.Scores.Count <= levelId)
            {
                // Example: with 2 scores and levelId 4, three zeros are appended, giving 5
                // entries, so index 4 becomes valid.
                int count = (levelId - GameState.Scores.Count) + 1;
                int[] newScores = new int[count];

                GameState.Scores.AddRange(new List<int>(newScores));

                // The padded slot is written straight away. The check below then finds the score
                // is not greater than itself and only invokes the callback.
                UpdateExistingScore(levelId, score);
            }
            // Failsafe to ensure that a user will never write a score without beating the old one
            if (score > RetrieveUserScore(levelId))
            {
                // UpdateExistingScore runs the callback once the score is raised.
                UpdateExistingScore(levelId, score, callback);
            }
            else if (callback != null)
            {
                callback();
            }
        }

        private static void UpdateExistingScore(int levelId, int score, Action callback = null)
        {
            // Every accepted score refreshes both achievement titles and marks the game state for
            // saving.
            GameState.Scores[levelId] = score;

            AchievementManager.RefreshAllTitleScore();
            AchievementManager.RefreshChefTitleLevel();
            UserAssistant.User.GameState.NewChanges();

            if (callback != null)
            {
                callback();
            }
        }

        public static List<int> Stars
        {
            get { return GameState.Stars; }
        }

        public static int RetrieveUserStarCount(int levelId)
        {
            if (levelId >= GameState.Stars.Count)
            {
                return 0;
            }

            return GameState.Stars[levelId];
        }

        public static int RetrieveUserTotalStarCount()
        {
            int total = 0;
            for (int i = 0; i < GameState.Stars.Count; i++)
            {
                total += GameState.Stars[i];
            }

            return total;
        }

        public static void UpdateUserStarCount(int levelId, int stars, Action callback = null)
        {
            if (GameState.Stars.Count <= levelId)
            {
                // Padding works the same way as for scores: levelId minus the current count, plus
                // one, zeros are appended.
                int count = (levelId - GameState.Stars.Count) + 1;
                int[] newStars = new int[count];

                GameState.Stars.AddRange(new List<int>(newStars));

                // For a newly padded level, the star count is written unconditionally, even when
                // it is 0.
                UpdateExistingStarCount(levelId, stars, callback);
            }
            else if (stars > GameState.Stars[levelId])
            {
                UpdateExistingStarCount(levelId, stars, callback);
            }
            else if (callback != null)
            {
                callback();
            }
        }

        private static void UpdateExistingStarCount(int levelId, int stars, Action callback = null)
        {
            GameState.Stars[levelId] = stars;

            // Only a result of three stars or more reports level achievement progress.
            if (stars >= 3)
            {
                AchievementAssistant.UpdateProgress(AchievementTypeE.Level, 0);
            }

            UserAssistant.User.GameState.NewChanges();

            if (callback != null)
            {
                callback();
            }
        }

        public static void AddCelebrityVisited(int celebrityId)
        {
            if (GameState.RestaurantData.CelebritiesVisited.Contains(celebrityId))
            {
                Debug.Log("GameStateAssistant - AddCelebrityVisited() : Celebrity Id " + celebrityId + " is already in the list.");
            }
            else
            {
                GameState.RestaurantData.CelebritiesVisited.Add(celebrityId);
            }

            // The game state is marked as changed even when the id was already in the list and
            // nothing was added.
            UserAssistant.User.GameState.NewChanges();
        }

        public static void AddTootShown(int tootId)
        {
            if (GameState.RestaurantData.TootsShown.Contains(tootId))
            {
                Debug.Log("GameStateAssistant - AddTootShown() : Toot Id " + tootId + " is already in the list.");
            }
            else
            {
                GameState.RestaurantData.TootsShown.Add(tootId);
            }

            UserAssistant.User.GameState.NewChanges();
        }

        public static void SetRestaurantValue(int newValue)
        {
            GameState.RestaurantData.Value = newValue;
            UserAssistant.User.GameState.NewChanges();
        }

        public static int GetBoosterCount(BoosterType boosterType)
        {
            // The numeric value of boosterType is used directly as the index, so it must lie
            // within Boosters; there is no bounds check.
            int virtualGoodItemCount = GameState.Boosters[(int)boosterType];
            return virtualGoodItemCount;
        }

        public static void UpdateVirtualGoods(BoosterType virtualGood, int amount = 0, Action callback = null)
        {
            int index = (int)virtualGood;

            // An index outside the list only logs a warning, and the amount is dropped.
            if (GameState.Boosters.Count > index)
            {
                GameState.Boosters[index] += amount;
            }
            else
            {
                Debug.LogWarning(string.Format("UpdateVirtualGoods - Failed to updated virtual good {0}", virtualGood));
            }

            // Spending is reported as a positive item count; for example, an amount of -2 reports
            // 2. This happens even when the booster index was out of range.
            if (amount < 0)
            {
                AchievementAssistant.UpdateProgress(AchievementTypeE.Item, -amount);
            }

            if (callback != null)
            {
                callback();
            }
        }

        public static bool IsNonLinTuteComplete(int tutorialSet)
        {
            // Each tutorial set is a 0 or 1 flag at its own index, and sets beyond the end of the
            // list count as incomplete.
            if (NonLinTutesComplete.Count <= tutorialSet)
            {
                return false;
            }
            return (NonLinTutesComplete[tutorialSet] == 1);
        }

        public static void SetNonLinTuteComplete(int tutorialSet)
        {
            // The list is padded with zeros up to the set index. For example, with 1 entry and
            // tutorialSet 3, three zeros are added before index 3 is set to 1.
            while (NonLinTutesComplete.Count <= tutorialSet)
            {
                NonLinTutesComplete.Add(0);
            }

            NonLinTutesComplete[tutorialSet] = 1;
            UserAssistant.User.GameState.NewChanges();
        }
    }
}
