/*
 * Authentication plus showing achievements and reporting double progress for an id.
 */
namespace SocialModule
{
  public interface IGameService : IAuthenticate
  {
    void ShowAchievements();
    void ReportProgress(string id, double progress);
  }
}
