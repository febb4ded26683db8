using System;
using System.Collections.Generic;
using System.Linq;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using SocialModule;

/// <summary>
/// The friends list the game shows: the primary network's friends plus, when logged in to
/// FenreNix, the bot friends of the secondary network, each with the game data its own server
/// holds. Lists are cached and refreshed after the configured social refresh intervals.
/// </summary>
public static class FriendMediator
{
    /// <summary>
    /// One leaderboard row; positions start at 1.
    /// </summary>
    public class OrderedPlayer
    {
        public SocialPlayer person;
        public int position;
    }

    private const int TopRestaurantCount = 10;

    private static List<SocialPlayer> _friends;
    private static bool _hasData = false;

    private static RefreshMonitor _friendRefresh = new RefreshMonitor(new TimeSpan(0, 0, ConfigAssistant.SocialNetworkRefreshInterval));
    private static RefreshMonitor _dataRefresh = new RefreshMonitor(new TimeSpan(0, 0, ConfigAssistant.SocialServerRefreshInterval));

    /// <summary>
    /// Callers waiting for the friend data fetch in flight; all of them get its answer.
    /// </summary>
    private static List<Action<Result, List<SocialPlayer>>> _dataCallbacksInProgress = new List<Action<Result, List<SocialPlayer>>>();

    /// <summary>
    /// Called when the network changes: the next request fetches everything again.
    /// </summary>
    public static void Clear()
    {
        _friends = null;
        _hasData = false;
        _friendRefresh.SetExpired();
        _dataRefresh.SetExpired();
    }

    public static SocialPlayer GetFriend(string id)
    {
        if (_friends == null || string.IsNullOrEmpty(id))
        {
            return null;
        }
        return _friends.Find(p => p.User.Id == id);
    }

    /// <summary>
    /// The player as a SocialPlayer, with copies of their own scores and stars and their
    /// restaurant.
    /// </summary>
    public static SocialPlayer UserAsSocialPlayer()
    {
        SocialData data = new SocialData(new List<int>(GameStateAssistant.Stars), new List<int>(GameStateAssistant.Scores),
            UserAssistant.User.GameState.RestaurantData);
        return new SocialPlayer(SocialMediator.PrimaryNetwork.User, data);
    }

    /// <summary>
    /// The friends, with whatever data was fetched before (empty data if none yet).
    /// </summary>
    public static void RetrieveFriends(Action<Result, List<SocialPlayer>> callback)
    {
        if (SocialMediator.PrimaryNetwork == null)
        {
            if (callback != null)
            {
                callback(new Result("No social network"), null);
            }
            return;
        }

        if (_friends != null && !_friendRefresh.NeedsUpdate())
        {
            if (callback != null)
            {
                callback(new Result(), _friends);
            }
            return;
        }

        SocialNetwork network = SocialMediator.PrimaryNetwork;
        network.RetrieveFriends((result, users) =>
        {
            if (!result.Succeeded || users == null || network != SocialMediator.PrimaryNetwork)
            {
                if (callback != null)
                {
                    callback(result, _friends);
                }
                return;
            }

            List<ISocialUser> all = new List<ISocialUser>(users);
            if (SocialMediator.SecondaryNetwork == null)
            {
                CacheFriends(all);
                if (callback != null)
                {
                    callback(result, _friends);
                }
                return;
            }

            // The secondary network's friends are added when it answers; its failure only leaves
            // them out.
            SocialMediator.SecondaryNetwork.RetrieveFriends((secondaryResult, secondaryUsers) =>
            {
                if (secondaryResult.Succeeded && secondaryUsers != null)
                {
                    all.AddRange(secondaryUsers);
                }
                CacheFriends(all);
                if (callback != null)
                {
                    callback(result, _friends);
                }
            });
        }, _friends != null);
    }

    /// <summary>
    /// Players already known keep their data; a new friend marks the data as due for a refresh.
    /// The player and repeated ids are left out.
    /// </summary>
    private static void CacheFriends(List<ISocialUser> users)
    {
        List<SocialPlayer> players = new List<SocialPlayer>();
        string userId = SocialMediator.PrimaryNetwork.UserId;
        for (int i = 0; i < users.Count; i++)
        {
            if (users[i] == null || users[i].Id == userId || players.Exists(p => p.User.Id == users[i].Id))
            {
                continue;
            }

            SocialPlayer known = GetFriend(users[i].Id);
            if (known == null)
            {
                known = new SocialPlayer(users[i]);
                _hasData = false;
            }
            else
            {
                known.User = users[i];
            }
            players.Add(known);
        }

        _friends = players;
        _friendRefresh.SetRefreshed();
    }

    /// <summary>
    /// The friends with their scores, stars and restaurants from the social servers.
    /// </summary>
    public static void RetrieveFriendData(Action<Result, List<SocialPlayer>> callback)
    {
        if (_friends != null && _hasData && !_dataRefresh.NeedsUpdate() && !_friendRefresh.NeedsUpdate())
        {
            if (callback != null)
            {
                callback(new Result(), _friends);
            }
            return;
        }

        _dataCallbacksInProgress.Add(callback);
        if (_dataCallbacksInProgress.Count > 1)
        {
            return;
        }

        RetrieveFriends((result, friends) =>
        {
            if (!result.Succeeded || friends == null)
            {
                HandleDataCallback(result, friends);
                return;
            }

            FetchData(friends, SocialMediator.PrimaryNetwork, SocialMediator.PrimaryServer, primaryResult =>
            {
                FetchData(friends, SocialMediator.SecondaryNetwork, SocialMediator.SecondaryServer, secondaryResult =>
                {
                    Result final = primaryResult.Succeeded ? secondaryResult : primaryResult;
                    if (final.Succeeded)
                    {
                        _hasData = true;
                        _dataRefresh.SetRefreshed();
                    }
                    HandleDataCallback(final, friends);
                });
            });
        });
    }

    /// <summary>
    /// Asks the server that belongs to a network for the data of that network's friends; the
    /// server answers in the order of the ids.
    /// </summary>
    private static void FetchData(List<SocialPlayer> players, SocialNetwork network, ISocialServer server, Action<Result> done)
    {
        List<SocialPlayer> owned = network == null || server == null
            ? new List<SocialPlayer>()
            : players.FindAll(p => p.User.NetworkAssociation == network.NetworkName);

        // A server is never asked about an empty list (the bot server would keep that answer).
        if (owned.Count == 0)
        {
            done(new Result());
            return;
        }

        server.RetrieveFriendData(owned.ConvertAll(p => p.User.Id), (result, data) =>
        {
            if (result.Succeeded && data != null)
            {
                for (int i = 0; i < owned.Count && i < data.Count; i++)
                {
                    if (data[i] != null)
                    {
                        owned[i].Data = data[i];
                    }
                }
            }
            done(result);
        });
    }

    private static void HandleDataCallback(Result result, List<SocialPlayer> friends)
    {
        List<Action<Result, List<SocialPlayer>>> callbacks = _dataCallbacksInProgress;
        _dataCallbacksInProgress = new List<Action<Result, List<SocialPlayer>>>();
        for (int i = 0; i < callbacks.Count; i++)
        {
            if (callbacks[i] != null)
            {
                callbacks[i](result, friends);
            }
        }
    }

    private static int ScoreOf(SocialPlayer player, int level)
    {
        if (player.Data == null || player.Data.Scores == null || level < 0 || level >= player.Data.Scores.Count)
        {
            return 0;
        }
        return player.Data.Scores[level];
    }

    /// <summary>
    /// Friends sorted by their score on the level, highest first; friends without a score come
    /// last.
    /// </summary>
    public static void RetreieveFriendsOrderedByScore(int level, Action<Result, List<SocialPlayer>> callback)
    {
        RetrieveFriendData((result, friends) =>
        {
            if (callback == null)
            {
                return;
            }
            if (!result.Succeeded || friends == null)
            {
                callback(result, friends);
                return;
            }
            callback(result, friends.OrderByDescending(p => ScoreOf(p, level)).ToList());
        });
    }

    /// <summary>
    /// Everyone with a score on the level, the player included, ranked from 1.
    /// </summary>
    public static void RetrieveHighscoresForLevel(int level, Action<Result, List<OrderedPlayer>> callback)
    {
        RetrieveFriendData((result, friends) =>
        {
            if (callback == null)
            {
                return;
            }
            if (!result.Succeeded || friends == null)
            {
                callback(result, null);
                return;
            }

            List<SocialPlayer> players = new List<SocialPlayer>(friends);
            players.Add(UserAsSocialPlayer());

            List<OrderedPlayer> ordered = new List<OrderedPlayer>();
            foreach (SocialPlayer player in players.Where(p => ScoreOf(p, level) > 0).OrderByDescending(p => ScoreOf(p, level)))
            {
                ordered.Add(new OrderedPlayer { person = player, position = ordered.Count + 1 });
            }
            callback(result, ordered);
        });
    }

    /// <summary>
    /// The score to beat next on a level: the lowest friend score above the player's own, naming
    /// that friend; with none above, the player's own score, naming the player.
    /// </summary>
    public static void GetScoreTarget(int level, Action<Result, LevelTarget> callback)
    {
        int userScore = GameStateAssistant.RetrieveUserScore(level);
        RetreieveFriendsOrderedByScore(level, (result, friends) =>
        {
            LevelTarget target = new LevelTarget(userScore, SocialMediator.PrimaryNetwork.UserId);
            if (result.Succeeded && friends != null)
            {
                for (int i = 0; i < friends.Count && ScoreOf(friends[i], level) > userScore; i++)
                {
                    target = new LevelTarget(ScoreOf(friends[i], level), friends[i].User.Id);
                }
            }
            if (callback != null)
            {
                callback(result, target);
            }
        });
    }

    /// <summary>
    /// Friends' restaurants by value, highest first, at most ten; friends with no restaurant built
    /// are left out.
    /// </summary>
    public static void RetrieveTopRestaurants(Action<Result, List<SocialPlayer>> callback)
    {
        RetrieveFriendData((result, friends) =>
        {
            if (callback == null)
            {
                return;
            }
            if (!result.Succeeded || friends == null)
            {
                callback(result, friends);
                return;
            }
            callback(result, friends
                .Where(p => p.Data.Restaurant != null && p.Data.Restaurant.Configuration != null && p.Data.Restaurant.Configuration.Count > 0)
                .OrderByDescending(p => p.Data.Restaurant.Value)
                .Take(TopRestaurantCount)
                .ToList());
        });
    }

    /// <summary>
    /// The picture of the player or of a friend; an id nobody knows fetches the friends once
    /// before giving up.
    /// </summary>
    public static void RetrieveProfilePicture(string userId, Action<Result, UnityEngine.Texture2D> callback)
    {
        if (SocialMediator.PrimaryNetwork != null && !string.IsNullOrEmpty(userId) && userId == SocialMediator.PrimaryNetwork.UserId)
        {
            RetrieveProfilePicture(SocialMediator.PrimaryNetwork.User, callback);
            return;
        }

        SocialPlayer friend = GetFriend(userId);
        if (friend != null || _friends != null)
        {
            RetrievePictureOf(friend, userId, new Result(), callback);
            return;
        }

        RetrieveFriends((result, friends) =>
        {
            RetrievePictureOf(GetFriend(userId), userId, result, callback);
        });
    }

    private static void RetrievePictureOf(SocialPlayer friend, string userId, Result result, Action<Result, UnityEngine.Texture2D> callback)
    {
        if (friend != null)
        {
            RetrieveProfilePicture(friend.User, callback);
        }
        else if (callback != null)
        {
            callback(result.Succeeded ? new Result("Unknown user " + userId) : result, null);
        }
    }

    public static void RetrieveProfilePicture(ISocialUser user, Action<Result, UnityEngine.Texture2D> callback)
    {
        if (user == null || SocialMediator.PrimaryNetwork == null)
        {
            if (callback != null)
            {
                callback(new Result("User parameter is null"), null);
            }
            return;
        }
        SocialMediator.RetrieveProfilePicture(user, callback);
    }

    public static void InviteFriends(Action<Result> callback)
    {
        if (SocialMediator.PrimaryNetwork == null)
        {
            if (callback != null)
            {
                callback(new Result("No social network"));
            }
            return;
        }
        SocialMediator.PrimaryNetwork.InviteFriends(ConfigAssistant.FacebookInviteUrl, string.Empty, callback);
    }
}
