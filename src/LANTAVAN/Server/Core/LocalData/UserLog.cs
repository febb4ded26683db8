/*
 * Local log records for four events (activity, character login, character logout and
 * registration), each extending UserBaseLog, which carries the event time, the Mid string and the
 * IP. Each has a parameterless constructor, one taking explicit values that chains to the base's
 * three-value constructor, and one copying the matching ServerData record that chains to the
 * base's server constructor, where Translate brings over id and timestamps.
 */
using System;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using LANTAVAN.Server.Core.ServerData;

namespace LANTAVAN.Server.Core.LocalData
{
    /// <summary>
    /// Device snapshot: OS, model, merchant, network type, screen size and CPU and memory details,
    /// mostly as strings.
    /// </summary>
    public class GLogActive : UserBaseLog
    {
        public GLogActive()
        {
        }

        /// <summary>
        /// Explicit-value records never call Translate, so ObjectId, CreatedAt and UpdatedAt stay
        /// unset until assigned.
        /// </summary>
        public GLogActive(DateTime eventTime, string mid, string ip, string osVersion, string deviceModel, string merchant,
            string netType, int resolutionWidth, int resolutionHeight, string bitsperpel, string cpuType, string cpuFrequency,
            string cpuKernelNum, string memoryCapacity)
            : base(eventTime, mid, ip)
        {
            OSVersion = osVersion;
            DeviceModel = deviceModel;
            Merchant = merchant;
            NetType = netType;
            ResolutionWidth = resolutionWidth;
            ResolutionHeight = resolutionHeight;
            Bitsperpel = bitsperpel;
            CpuType = cpuType;
            CpuFrequency = cpuFrequency;
            CpuKernelNum = cpuKernelNum;
            MemoryCapacity = memoryCapacity;
        }

        /// <summary>
        /// This copy constructor copies every hardware field, including CpuKernelNum, from the
        /// server record.
        /// </summary>
        public GLogActive(LANTAVAN.Server.Core.ServerData.GLogActive userLog)
            : base(userLog)
        {
            OSVersion = userLog.OSVersion;
            DeviceModel = userLog.DeviceModel;
            Merchant = userLog.Merchant;
            NetType = userLog.NetType;
            ResolutionWidth = userLog.ResolutionWidth;
            ResolutionHeight = userLog.ResolutionHeight;
            Bitsperpel = userLog.Bitsperpel;
            CpuType = userLog.CpuType;
            CpuFrequency = userLog.CpuFrequency;
            CpuKernelNum = userLog.CpuKernelNum;
            MemoryCapacity = userLog.MemoryCapacity;
        }

        public string OSVersion { get; set; }

        public string DeviceModel { get; set; }

        public string Merchant { get; set; }

        public string NetType { get; set; }

        /// <summary>
        /// Resolution width and height are ints; bits per pel, CPU and memory details are kept as
        /// strings exactly as supplied.
        /// </summary>
        public int ResolutionWidth { get; set; }

        public int ResolutionHeight { get; set; }

        public string Bitsperpel { get; set; }

        public string CpuType { get; set; }

        public string CpuFrequency { get; set; }

        public string CpuKernelNum { get; set; }

        public string MemoryCapacity { get; set; }
    }

    /// <summary>
    /// Login event recording only the restaurant level on top of the base fields.
    /// </summary>
    public class GLogCharacterLogin : UserBaseLog
    {
        public GLogCharacterLogin()
        {
        }

        public GLogCharacterLogin(DateTime eventTime, string mid, string ip, int restaurantLevel)
            : base(eventTime, mid, ip)
        {
            RestaurantLevel = restaurantLevel;
        }

        /// <summary>
        /// The base takes identity and the shared fields first, then the level is copied.
        /// </summary>
        public GLogCharacterLogin(LANTAVAN.Server.Core.ServerData.GLogCharacterLogin userLog)
            : base(userLog)
        {
            RestaurantLevel = userLog.RestaurantLevel;
        }

        public int RestaurantLevel { get; set; }
    }

    /// <summary>
    /// Logout event with coin and diamond counts, an online time as a double and the restaurant
    /// level.
    /// </summary>
    public class GLogCharacterLogout : UserBaseLog
    {
        public GLogCharacterLogout()
        {
        }

        public GLogCharacterLogout(DateTime eventTime, string mid, string ip, int coin, int diamond, double onlineTime,
            int restaurantLevel)
            : base(eventTime, mid, ip)
        {
            Coin = coin;
            Diamond = diamond;
            OnlineTime = onlineTime;
            RestaurantLevel = restaurantLevel;
        }

        public GLogCharacterLogout(LANTAVAN.Server.Core.ServerData.GLogCharacterLogout userLog)
            : base(userLog)
        {
            Coin = userLog.Coin;
            Diamond = userLog.Diamond;
            OnlineTime = userLog.OnlineTime;
            RestaurantLevel = userLog.RestaurantLevel;
        }

        public int Coin { get; set; }

        public int Diamond { get; set; }

        /// <summary>
        /// Stored as given; no unit or range is enforced here.
        /// </summary>
        public double OnlineTime { get; set; }

        public int RestaurantLevel { get; set; }
    }

    /// <summary>
    /// Registration event with game, channel, area, group, device, account, platform, version and
    /// character identifiers.
    /// </summary>
    public class GLogReg : UserBaseLog
    {
        public GLogReg()
        {
        }

        /// <summary>
        /// The loginAccout argument is stored in LoginAccount; all values are kept as passed.
        /// </summary>
        public GLogReg(DateTime eventTime, string mid, string ip, int gameId, string channelId, string subChannelId, int areaId,
            int groupId, string deviceId, string loginAccout, int platform, string gameVersion, string resourceVersion,
            string characterId)
            : base(eventTime, mid, ip)
        {
            GameId = gameId;
            ChannelId = channelId;
            SubChannelId = subChannelId;
            AreaId = areaId;
            GroupId = groupId;
            DeviceId = deviceId;
            LoginAccount = loginAccout;
            Platform = platform;
            GameVersion = gameVersion;
            ResourceVersion = resourceVersion;
            CharacterId = characterId;
        }

        /// <summary>
        /// Copies each registration field from the server record after the base constructor has
        /// run.
        /// </summary>
        public GLogReg(LANTAVAN.Server.Core.ServerData.GLogReg userLog)
            : base(userLog)
        {
            GameId = userLog.GameId;
            ChannelId = userLog.ChannelId;
            SubChannelId = userLog.SubChannelId;
            AreaId = userLog.AreaId;
            GroupId = userLog.GroupId;
            DeviceId = userLog.DeviceId;
            LoginAccount = userLog.LoginAccount;
            Platform = userLog.Platform;
            GameVersion = userLog.GameVersion;
            ResourceVersion = userLog.ResourceVersion;
            CharacterId = userLog.CharacterId;
        }

        public int GameId { get; set; }

        public string ChannelId { get; set; }

        public string SubChannelId { get; set; }

        public int AreaId { get; set; }

        public int GroupId { get; set; }

        public string DeviceId { get; set; }

        public string LoginAccount { get; set; }

        public int Platform { get; set; }

        public string GameVersion { get; set; }

        public string ResourceVersion { get; set; }

        public string CharacterId { get; set; }
    }

    /// <summary>
    /// Abstract, so only the concrete log types are created; it derives from LocalObject for
    /// identity and change tracking.
    /// </summary>
    public abstract class UserBaseLog : LocalObject
    {
        public UserBaseLog()
        {

        }

        /// <summary>
        /// Sets the three shared fields only; identity fields stay unset.
        /// </summary>
        public UserBaseLog(DateTime eventTime, string mid, string ip)
        {
            EventTime = eventTime;
            Mid = mid;
            Ip = ip;
        }

        /// <summary>
        /// Translate runs first, copying ObjectId, CreatedAt and UpdatedAt, then the three log
        /// fields are copied; the derived server constructors rely on this to bring identity over.
        /// </summary>
        public UserBaseLog(LANTAVAN.Server.Core.ServerData.UserBaseLog baseLog)
        {
            Translate(baseLog);
            EventTime = baseLog.EventTime;
            Mid = baseLog.Mid;
            Ip = baseLog.Ip;
        }

        /// <summary>
        /// A DateTime kept as passed, with no time zone conversion here.
        /// </summary>
        public DateTime EventTime { get; set; }

        public string Mid { get; set; }

        public string Ip { get; set; }
    }
}
