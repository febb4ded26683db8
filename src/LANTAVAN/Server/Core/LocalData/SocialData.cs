/*
 * Holds a player's stars, scores and restaurant state; the default constructor gives empty lists
 * and a new restaurant, while the other stores the given references without copying or null
 * checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Parse;

namespace LANTAVAN.Server.Core.LocalData
{
    public class SocialData
    {
        public List<int> Stars;
        public List<int> Scores;
        public GameState.Restaurant Restaurant;

        public SocialData()
        {
            Stars = new List<int>();
            Scores = new List<int>();
            Restaurant = new GameState.Restaurant();
        }

        public SocialData(List<int> uStars, List<int> uScores, GameState.Restaurant uRestaurant)
        {
            Stars = uStars;
            Scores = uScores;
            Restaurant = uRestaurant;
        }
    }
}
