/*
 * Defines the server-side game log objects: a UserBaseLog holding event time, mid and ip, plus
 * four subclasses for registration, activity, character login and character logout, each
 * registered under a Parse class name. Each subclass can be built from raw values or from the
 * LocalData record of the same name. The conversion path first runs the base conversion, which
 * copies the object id through Translate and then the three base fields, and then copies every
 * subclass field. Properties store values through GetProperty and SetProperty keyed by property
 * name, and ParseFieldName gives the camelCase field. Because these classes derive from
 * ServerObject, they can be passed to ApiAssistant.SaveServerObject.
 */
using System;

using Parse;

using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.Server.Core.ServerData
{
    /// <summary>
    /// 用户基础日志
    /// </summary>
    public class UserBaseLog : ServerObject
    {
        public UserBaseLog()
        {
        }

        /// <summary>
        /// Sets the three fields that every log shares; subclasses chain here from their value
        /// constructors.
        /// </summary>
        public UserBaseLog(DateTime eventTime, String mid, String ip)
        {
            EventTime = eventTime;
            Mid = mid;
            Ip = ip;
        }

        /// <summary>
        /// Converts a local record. Translate copies only the object id, so the three base fields
        /// are copied by hand afterwards.
        /// </summary>
        public UserBaseLog( LANTAVAN.Server.Core.LocalData.UserBaseLog baseLog )
        {
            Translate( baseLog );

            EventTime = baseLog.EventTime;
            Mid = baseLog.Mid;
            Ip = baseLog.Ip;
        }

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "eventTime" )]
        public DateTime EventTime
        {
            // Stores the DateTime as the caller passed it; no time zone conversion happens here.
            get { return GetProperty<DateTime>( "EventTime" ); }
            set { SetProperty( value , "EventTime" ); }
        }

        [ParseFieldName( "mid" )]
        public String Mid
        {
            get { return GetProperty<String>( "Mid" ); }
            set { SetProperty( value , "Mid" ); }
        }

        [ParseFieldName( "ip" )]
        public String Ip
        {
            get { return GetProperty<String>( "Ip" ); }
            set { SetProperty( value , "Ip" ); }
        }

        #endregion
    }

    // ===========================================================================
    /// <summary>
    /// 游戏注册日志 ( GLogReg )
    /// </summary>
    [ParseClassName( "GLogReg" )]
    public class GLogReg : UserBaseLog
    {
        /// <summary>
        /// Registration log, saved as class GLogReg.
        /// </summary>
        public GLogReg()
        {
        }

        /// <summary>
        /// Uses the same parameter order as the LocalData GLogReg value constructor, so calls can
        /// be mirrored.
        /// </summary>
        public GLogReg( DateTime eventTime 
                      , String mid
                      , String ip
                      , int gameId
                      , String channelId
                      , String subChannelId
                      , int areaId
                      , int groupId
                      , String deviceId
                      , String loginAccout
                      , int platform
                      , String gameVersion
                      , String resourceVersion
                      , String characterId )
            : base( eventTime, mid, ip )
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
        /// Converts a local registration record: the base call copies the id and base fields, then
        /// these lines copy the eleven registration fields.
        /// </summary>
        public GLogReg( LANTAVAN.Server.Core.LocalData.GLogReg userLog ) : base( userLog )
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

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "gameId" )]
        public int GameId
        {
            // Getter and setter share one key; renaming the key in only one of them makes reads
            // miss what writes stored.
            get { return GetProperty<int>( "GameId" ); }
            set { SetProperty( value , "GameId" ); }
        }

        [ParseFieldName( "channelId" )]
        public String ChannelId
        {
            get { return GetProperty<String>( "ChannelId" ); }
            set { SetProperty( value , "ChannelId" ); }
        }

        [ParseFieldName( "subChannelId" )]
        public String SubChannelId
        {
            get { return GetProperty<String>( "SubChannelId" ); }
            set { SetProperty( value , "SubChannelId" ); }
        }

        [ParseFieldName( "areaId" )]
        public int AreaId
        {
            // AreaId and GroupId are ints, while ChannelId and SubChannelId are strings.
            get { return GetProperty<int>( "AreaId" ); }
            set { SetProperty( value , "AreaId" ); }
        }

        [ParseFieldName( "groupId" )]
        public int GroupId
        {
            get { return GetProperty<int>( "GroupId" ); }
            set { SetProperty( value , "GroupId" ); }
        }

        [ParseFieldName( "deviceId" )]
        public String DeviceId
        {
            get { return GetProperty<String>( "DeviceId" ); }
            set { SetProperty( value , "DeviceId" ); }
        }

        [ParseFieldName( "loginAccount" )]
        public String LoginAccount
        {
            get { return GetProperty<String>( "LoginAccount" ); }
            set { SetProperty( value , "LoginAccount" ); }
        }

        [ParseFieldName( "platform" )]
        public int Platform
        {
            get { return GetProperty<int>( "Platform" ); }
            set { SetProperty( value , "Platform" ); }
        }

        [ParseFieldName( "gameVersion" )]
        public String GameVersion
        {
            get { return GetProperty<String>( "GameVersion" ); }
            set { SetProperty( value , "GameVersion" ); }
        }

        [ParseFieldName( "resourceVersion" )]
        public String ResourceVersion
        {
            get { return GetProperty<String>( "ResourceVersion" ); }
            set { SetProperty( value , "ResourceVersion" ); }
        }

        [ParseFieldName( "characterId" )]
        public String CharacterId
        {
            get { return GetProperty<String>( "CharacterId" ); }
            set { SetProperty( value , "CharacterId" ); }
        }

        #endregion
    }

    // ===========================================================================
    /// <summary>
    /// 活跃日志 ( GLogActive )
    /// </summary>
    [ParseClassName( "GLogActive" )]
    public class GLogActive : UserBaseLog
    {
        /// <summary>
        /// Activity log, saved as class GLogActive.
        /// </summary>
        public GLogActive()
        {
        }

        /// <summary>
        /// Takes the same fourteen values, in the same order, as the LocalData GLogActive
        /// constructor.
        /// </summary>
        public GLogActive( DateTime eventTime 
                         , String mid
                         , String ip
                         , String osVersion
                         , String deviceModel
                         , String merchant
                         , String netType
                         , int resolutionWidth
                         , int resolutionHeight
                         , String bitsperpel
                         , String cpuType
                         , String cpuFrequency
                         , String cpuKernelNum
                         , String memoryCapacity )
            : base( eventTime, mid, ip )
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
        /// Copies all eleven activity fields from the local record after the base conversion.
        /// </summary>
        public GLogActive( LANTAVAN.Server.Core.LocalData.GLogActive userLog ) : base( userLog )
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

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "osVersion" )]
        public String OSVersion
        {
            get { return GetProperty<String>( "OSVersion" ); }
            set { SetProperty( value , "OSVersion" ); }
        }

        [ParseFieldName( "deviceModel" )]
        public String DeviceModel
        {
            get { return GetProperty<String>( "DeviceModel" ); }
            set { SetProperty( value , "DeviceModel" ); }
        }

        [ParseFieldName( "merchant" )]
        public String Merchant
        {
            get { return GetProperty<String>( "Merchant" ); }
            set { SetProperty( value , "Merchant" ); }
        }

        [ParseFieldName( "netType" )]
        public String NetType
        {
            get { return GetProperty<String>( "NetType" ); }
            set { SetProperty( value , "NetType" ); }
        }

        [ParseFieldName( "resolutionWidth" )]
        public int ResolutionWidth
        {
            get { return GetProperty<int>( "ResolutionWidth" ); }
            set { SetProperty( value , "ResolutionWidth" ); }
        }

        [ParseFieldName( "resolutionHeight" )]
        public int ResolutionHeight
        {
            get { return GetProperty<int>( "ResolutionHeight" ); }
            set { SetProperty( value , "ResolutionHeight" ); }
        }

        [ParseFieldName( "bitsperpel" )]
        public String Bitsperpel
        {
            // Keeps the Bitsperpel spelling in both key and field name, matching the local class.
            get { return GetProperty<String>( "Bitsperpel" ); }
            set { SetProperty( value , "Bitsperpel" ); }
        }

        [ParseFieldName( "cpuType" )]
        public String CpuType
        {
            get { return GetProperty<String>( "CpuType" ); }
            set { SetProperty( value , "CpuType" ); }
        }

        [ParseFieldName( "cpuFrequency" )]
        public String CpuFrequency
        {
            get { return GetProperty<String>( "CpuFrequency" ); }
            set { SetProperty( value , "CpuFrequency" ); }
        }

        [ParseFieldName( "cpuKernelNum" )]
        public String CpuKernelNum
        {
            get { return GetProperty<String>( "CpuKernelNum" ); }
            set { SetProperty( value , "CpuKernelNum" ); }
        }

        [ParseFieldName( "memoryCapacity" )]
        public String MemoryCapacity
        {
            get { return GetProperty<String>( "MemoryCapacity" ); }
            set { SetProperty( value , "MemoryCapacity" ); }
        }

        #endregion

    }

    // ===========================================================================
    /// <summary>
    /// 角色登录日志 ( GLogCharacterLogin )
    /// </summary>
    [ParseClassName( "GLogCharacterLogin" )]
    public class GLogCharacterLogin : UserBaseLog
    {
        /// <summary>
        /// Character login log, saved as class GLogCharacterLogin.
        /// </summary>
        public GLogCharacterLogin()
        {
        }

        public GLogCharacterLogin( DateTime eventTime , String mid, String ip, int restaurantLevel )
            : base( eventTime, mid, ip )
        {
            RestaurantLevel = restaurantLevel;
        }

        /// <summary>
        /// Adds only RestaurantLevel beyond the base conversion.
        /// </summary>
        public GLogCharacterLogin( LANTAVAN.Server.Core.LocalData.GLogCharacterLogin userLog ) : base( userLog )
        {
            RestaurantLevel = userLog.RestaurantLevel;
        }

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "restaurantLevel" )]
        public int RestaurantLevel
        {
            get { return GetProperty<int>( "RestaurantLevel" ); }
            set { SetProperty( value , "RestaurantLevel" ); }
        }

        #endregion
    }

    // ===========================================================================
    /// <summary>
    /// 角色登出日志 ( GLogCharacterLogout )
    /// </summary>
    [ParseClassName( "GLogCharacterLogout" )]
    public class GLogCharacterLogout : UserBaseLog
    {
        /// <summary>
        /// Character logout log, saved as class GLogCharacterLogout.
        /// </summary>
        public GLogCharacterLogout()
        {
        }

        /// <summary>
        /// Coin and diamond are ints and online time is a double, the same types as in the local
        /// class.
        /// </summary>
        public GLogCharacterLogout( DateTime eventTime , String mid , String ip , int coin , int diamond , double onlineTime , int restaurantLevel )
            : base( eventTime, mid, ip )
        {
            Coin = coin;
            Diamond = diamond;
            OnlineTime = onlineTime;
            RestaurantLevel = restaurantLevel;
        }

        /// <summary>
        /// Copies the four logout fields after the base conversion; a field added to either class
        /// must be added here too.
        /// </summary>
        public GLogCharacterLogout( LANTAVAN.Server.Core.LocalData.GLogCharacterLogout userLog ) : base( userLog )
        {
            Coin = userLog.Coin;
            Diamond = userLog.Diamond;
            OnlineTime = userLog.OnlineTime;
            RestaurantLevel = userLog.RestaurantLevel;
        }

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "coin" )]
        public int Coin
        {
            get { return GetProperty<int>( "Coin" ); }
            set { SetProperty( value , "Coin" ); }
        }

        [ParseFieldName( "diamond" )]
        public int Diamond
        {
            get { return GetProperty<int>( "Diamond" ); }
            set { SetProperty( value , "Diamond" ); }
        }

        [ParseFieldName( "onlineTime" )]
        public double OnlineTime
        {
            // Read back with GetProperty<double>, matching the type the setter writes.
            get { return GetProperty<double>( "OnlineTime" ); }
            set { SetProperty( value , "OnlineTime" ); }
        }

        [ParseFieldName( "restaurantLevel" )]
        public int RestaurantLevel
        {
            // Stored under the same restaurantLevel field name as in the login log.
            get { return GetProperty<int>( "RestaurantLevel" ); }
            set { SetProperty( value , "RestaurantLevel" ); }
        }

        #endregion

    }
}
