/*
 * Wraps the stored score and star records; the completed level count, divided by the chapter size,
 * also gives completed regions.
 */
using LANTAVAN.Server;

namespace Mediators
{
    public static class ProgressionMediator
    {
        public static int GetCompletedLevels() { return GameStateAssistant.RetrieveUserScoreCount(); }

        public static int GetLevelStars(int index) { return GameStateAssistant.RetrieveUserStarCount(index); }

        public static int GetLevelScore(int index) { return GameStateAssistant.RetrieveUserScore(index); }

        public static void CompleteLevel(int index, int score, int stars)
        {
            // Negative indices are ignored, and the two record updates are saved together
            // afterwards.
            if (index < 0)
                return;

            GameStateAssistant.UpdateUserScore(index, score);
            GameStateAssistant.UpdateUserStarCount(index, stars);
            UserAssistant.Save();
        }

        public static int GetCompletedRegions()
        {
            return GetCompletedLevels() / Constants.LEVELS_PER_REGION;
        }
    }
}
