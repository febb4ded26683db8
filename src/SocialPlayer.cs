using LANTAVAN.Server.Core.LocalData;
using SocialModule;

/// <summary>
/// A friend (or the player) as the social screens see it: the network user and the game data
/// (scores, stars, restaurant) fetched from the social server. Data is empty until fetched.
/// </summary>
public class SocialPlayer
{
    public ISocialUser User;
    public SocialData Data;

    public SocialPlayer(ISocialUser user, SocialData data = null)
    {
        User = user;
        Data = data ?? new SocialData();
    }
}
