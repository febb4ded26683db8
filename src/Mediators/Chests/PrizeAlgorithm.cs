/*
 * Computes an integer reward from a level and a star count: 30, times a level weight of 1 + 6·(log
 * base 2.5 of (level + 30) − 3.7), times a star multiplier, rounded to the nearest int.
 */
namespace Mediators.Chests
{
    using UnityEngine;

    public static class PrizeAlgorithm
    {
        public const float LEVEL_WEIGHTING = 6f;

        public const float LOG_Base = 2.5f;
        public const float LOG_XOffset = 30f;
        public const float LOG_C = -3.7f;

        public const float BASE = 30f;

        public const float STAR_MIN_PENALTY = 0.5f;

        public static int Evaluate(int level, int stars)
        {
            float levelWeighting = (1 + Logarithmic(LOG_Base, level + LOG_XOffset, LOG_C) * LEVEL_WEIGHTING);
            // Mathf.Lerp clamps its factor, so 1 star or fewer gives 0.5, 2 stars give 0.75, and 3
            // or more give 1. For example, level 1 with 3 stars gives a weight of about 1.29 and a
            // reward of 39.
            float multiplier = Mathf.Lerp(STAR_MIN_PENALTY, 1, (stars - 1) / 2f);

            int reward = Mathf.RoundToInt(BASE * levelWeighting * multiplier);

            return reward;
        }

        private static float Logarithmic(float b, float x, float c)
        {
            return Mathf.Log(x, b) + c;
        }
    }
}
