/*
 * Generates fake friend progress and inbox messages locally rather than asking a server.
 * RetrieveFriendData reads each level's three star thresholds and draws scores and stars for one
 * bot per requested id. It seeds Unity's shared random generator from a seed kept in PlayerPrefs,
 * so the same bots come back each session, and caches the list for later calls. RetrieveMessages
 * turns the hours elapsed since a last-message time saved to disk into at most four random
 * messages from friends that FriendMediator returns. SendMessage only reports success.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BraleTix.Net;
using LANTAVAN.Utilities;
using LANTAVAN.Server.Core.LocalData;
using static LANTAVAN.Server.Core.LocalData.GameState;

public class BotSocialServer : SocialModule.ISocialServer
{
    /// <summary>
    /// Built once by RetrieveFriendData and returned unchanged on every later call, whatever ids
    /// are passed.
    /// </summary>
    private List<SocialData> _socialData;
    private int _ramdomSeed = -1;
    /// <summary>
    /// -1 in _ramdomSeed means not loaded yet. The seed is read from the PlayerPrefs key BotSeed,
    /// or drawn in 0..9999 and saved there, so an install keeps one seed across sessions.
    /// </summary>
    private int _RandomSeed
    {
        get
        {
            if (_ramdomSeed < 0)
            {
                if (PlayerPrefs.HasKey("BotSeed"))
                {
                    _ramdomSeed = PlayerPrefs.GetInt("BotSeed");
                }
                else
                {
                    _ramdomSeed = UnityEngine.Random.Range(0, 10000);
                    PlayerPrefs.SetInt("BotSeed", _ramdomSeed);
                }
            }
            return _ramdomSeed;
        }
    }

    public void RetrieveFriendData(List<string> friendIds, Action<SocialModule.Result, List<SocialData>> callback)
    {
        if (_socialData != null)
        {
            if (callback != null)
            {
                callback(new SocialModule.Result(), _socialData);
            }

            return;
        }

        // Seeding here makes every draw below repeat the same sequence each session. The generator
        // is reseeded from server time at the end so that other random code does not stay on this
        // fixed sequence.
        UnityEngine.Random.seed = _RandomSeed;

        List<SocialData> _randomData = new List<SocialData>();

        int levelId = 0;
        LevelPrefab lvPrefab = MatchMediator.GetLevelPrefab(levelId);
        List<Vector3> levelIdReference = new List<Vector3>();
        // Levels are probed from id 0 until GetLevelPrefab returns null, so only a consecutive run
        // of existing levels is recorded.
        while (lvPrefab != null)
        {
            // 记录每一关的三个阈值
            levelIdReference.Add(new Vector3(lvPrefab.profile.firstStarScore, lvPrefab.profile.secondStarScore, lvPrefab.profile.thirdStarScore));
            levelId++;
            lvPrefab = MatchMediator.GetLevelPrefab(levelId);
        }

        // Only the number of ids matters; the ids themselves are not stored in the data.
        for (int i = 0; i < friendIds.Count; i++)
        {
            SocialData data = new SocialData();

            List<int> scoreList = new List<int>();
            List<int> starsList = new List<int>();
            // Integer Range excludes its upper bound. With 10 levels this gives 1 to 9, so each
            // bot has scores for a run of levels starting at level 0 and none for the last level.
            int randomAmmountStages = UnityEngine.Random.Range(1, levelIdReference.Count);
            for (int j = 0; j < randomAmmountStages; j++)
            {
                // The cap is the two-star threshold scaled by 0.6 to 1.5, but never below the
                // one-star threshold. Thresholds (1000, 2000, 3000) with factor 1.2 give a cap of
                // 2400, so the score falls in 1000..2399. Three stars need the cap to exceed the
                // third threshold.
                float randomMax = Mathf.Max(levelIdReference[j].x, (levelIdReference[j].y * UnityEngine.Random.Range(0.6f, 1.5f)));
                int score = UnityEngine.Random.Range((int)(levelIdReference[j].x), (int)randomMax);
                scoreList.Add(score);

                int amountStars = 1;
                // The comparisons are strict, so a score exactly on a threshold earns the lower
                // star count.
                if (score > levelIdReference[j].y)
                {
                    amountStars = 2;
                }
                if (score > levelIdReference[j].z)
                {
                    amountStars = 3;
                }
                starsList.Add(amountStars);
            }

            data.Scores = scoreList;
            data.Stars = starsList;
            data.Restaurant = GenerateRandomRestaurant();
            _randomData.Add(data);
        }
        _socialData = _randomData;
        // The cast keeps only the low 32 bits of the tick count, so the new seed follows server
        // time.
        UnityEngine.Random.seed = (int)NetManager.Instance.ServerTimeUTC.Ticks;

        if (callback != null)
        {
            callback(new SocialModule.Result(), _socialData);
        }
    }

    /// <summary>
    /// Picks one random product per entry of sequence, nine picks with category index 6 drawn
    /// twice, and stores their ids in that order. Value is the sum of the picked products' values,
    /// and Size is 3, 4 or 5.
    /// </summary>
    private Restaurant GenerateRandomRestaurant()
    {
        Restaurant restaurant = new Restaurant();

        List<int> sequence = new List<int> { 0, 2, 3, 4, 5, 6, 6, 7, 1 };

        restaurant.Size = UnityEngine.Random.Range(3, 6);

        int totalValue = 0;
        List<string> products = new List<string>();
        List<RestaurantCategory> sceneryList = Purchasing.ProductList.RestaurantCatergories;
        for (int i = 0; i < sequence.Count; i++)
        {
            RestaurantCategory item = sceneryList[sequence[i]];
            RestaurantProduct p = item.products[UnityEngine.Random.Range(0, item.products.Count)];
            // For the category named Table, a pick is redrawn until its id lacks the text empty.
            while (item.name == "Table" && p.Id.Contains("empty"))
            {
                p = item.products[UnityEngine.Random.Range(0, item.products.Count)];
            }
            products.Add(p.Id);
            totalValue += p.Value;
        }

        restaurant.Configuration = products;

        restaurant.Value = totalValue;

        restaurant.CelebritiesVisited = new List<int>();
        for (int i = 0; i < UnityEngine.Random.Range(0, 5); i++)
        {
            restaurant.CelebritiesVisited.Add(1);
        }
        return restaurant;
    }

    public void RetrieveMessages(Action<SocialModule.Result, List<Message>> callback)
    {
        FriendMediator.RetrieveFriends((result, friends) =>
        {
            if (!result.Succeeded || friends == null || friends.Count == 0)
            {
                if (callback != null)
                {
                    callback(result, new List<Message>());
                }
                return;
            }

            TimeSpan span = (NetManager.Instance.ServerTimeUTC - _LastMessage);

            // Integer division drops partial six-hour periods: 20 hours gives 3 messages and 30
            // hours is capped at 4. _LastMessage moves only when at least one message is made, so
            // 5 hours yields none and the time keeps accruing.
            int messageCount = Mathf.Min((int)span.TotalHours / 6, 4);

            List<Message> messages = new List<Message>();
            while (messages.Count < messageCount)
            {
                // Senders are drawn with repetition, so one friend can send several messages.
                SocialPlayer friend = friends[UnityEngine.Random.Range(0, friends.Count)];
                Message message = GetRandomMessage();
                message.senderId = friend.User.Id;
                messages.Add(message);
            }
            if (messageCount > 0)
            {
                _LastMessage = NetManager.Instance.ServerTimeUTC;
            }

            if (callback != null)
            {
                callback(new SocialModule.Result(), messages);
            }
        });
    }
    /// <summary>
    /// MinValue marks not loaded. The getter reads the time from the LastMessage file. On first run
    /// it stores the current server time through the setter, so no message arrives until six hours
    /// have passed. The setter writes every change to disk.
    /// </summary>
    DateTime _LastMessage
    {
        get
        {
            if (_lastMessage == DateTime.MinValue)
            {
                if (FileIO.FileExists("LastMessage"))
                {
                    byte[] buffer = FileIO.ReadFromDisk<byte[]>("LastMessage");
                    _lastMessage = FileIO.Deserialize<DateTime>(buffer);
                }
                else
                {
                    _LastMessage = NetManager.Instance.ServerTimeUTC;
                }
            }
            return _lastMessage;
        }
        set
        {
            _lastMessage = value;
            byte[] buffer = FileIO.SerializeToBytes(_lastMessage);
            FileIO.WriteToDisk(buffer, "LastMessage");
        }
    }
    private DateTime _lastMessage = DateTime.MinValue;

    Message GetRandomMessage()
    {
        float rand = UnityEngine.Random.Range(0f, 1f);

        if (rand < 0.4f)
        {
            // 40% chance of a friend giving full life
            return new Message("Life");
        }
        else if (rand < 0.7f)
        {
            // 30% chance of receiving a request
            return new Message("LifeRequest");
        }
        else
        {
            // otherwise give new moves
            return new Message("Moves");
        }
    }

    /// <summary>
    /// Delivers nothing; the callback only gets a success result.
    /// </summary>
    public void SendMessage(List<string> recipients, Message message, Action<SocialModule.Result> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

}
