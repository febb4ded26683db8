/*
 * Defines the locally held game log records for registration, device activity, character login and
 * character logout. Each record derives from a UserBaseLog that takes an event time, mid and ip.
 * Each class has an empty constructor, a constructor taking every field, and a copy constructor
 * that passes the source to the base and then copies each of its own fields. Each property reads
 * and writes through GetProperty and SetProperty, using a key equal to the property name, and
 * carries a ParseFieldName with the camelCase name. The ServerData classes of the same names copy
 * these properties one by one when a record is converted for the server.
 */
using System;

using Parse;

using LANTAVAN.Server.Core.ServerData;

namespace LANTAVAN.Server.Core.LocalData
{
    /// <summary>
    /// Registration log; unlike its ServerData counterpart, it carries no ParseClassName.
    /// </summary>
    public class GLogReg : UserBaseLog
    {
        /// <summary>
        /// The empty constructor leaves every property unset.
        /// </summary>
        public GLogReg( )
        {
        }

        /// <summary>
        /// eventTime, mid and ip go to the base; the rest are set through the property setters in
        /// declaration order.
        /// </summary>
        public GLogReg( DateTime eventTime , String mid , String ip , int gameId , String channelId 
                      , String subChannelId , int areaId , int groupId , String deviceId
                      , String loginAccout , int platform , String gameVersion , String resourceVersion , String characterId )
            : base( eventTime , mid , ip )
        {
            GameId          = gameId;
            ChannelId       = channelId;
            SubChannelId    = subChannelId;
            AreaId          = areaId;
            GroupId         = groupId;
            DeviceId        = deviceId;
            // The parameter loginAccout feeds the LoginAccount property.
            LoginAccount    = loginAccout;
            Platform        = platform;
            GameVersion     = gameVersion;
            ResourceVersion = resourceVersion;
            CharacterId     = characterId;
        }

        /// <summary>
        /// A field added to this class must be set in the field constructor, copied here, and
        /// copied by the ServerData GLogReg constructor that takes this type; otherwise it is lost
        /// on conversion.
        /// </summary>
        public GLogReg( GLogReg userLog ) : base( userLog )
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
            // The key string must match between getter and setter; if they differ, the getter
            // reads a different entry than the setter wrote.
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

        /// <summary>
        /// Platform is stored as an int, while ChannelId and DeviceId are strings.
        /// </summary>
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
    public class GLogActive : UserBaseLog
    {
        /// <summary>
        /// Activity log, recording the device's OS, model, network, screen size, and CPU and memory
        /// details.
        /// </summary>
        public GLogActive( )
        {
        }

        /// <summary>
        /// Resolution is passed as two ints, while the CPU and memory details are all strings.
        /// </summary>
        public GLogActive( DateTime eventTime , String mid , String ip
                         , String osVersion , String deviceModel , String merchant
                         , String netType , int resolutionWidth , int resolutionHeight
                         , String bitsperpel , String cpuType , String cpuFrequency
                         , String cpuKernelNum , String memoryCapacity )
            : base( eventTime , mid , ip )
        {
            OSVersion           = osVersion;
            DeviceModel         = deviceModel;
            Merchant            = merchant;
            NetType             = netType;
            ResolutionWidth     = resolutionWidth;
            ResolutionHeight    = resolutionHeight;
            Bitsperpel          = bitsperpel;
            CpuType             = cpuType;
            CpuFrequency        = cpuFrequency;
            CpuKernelNum        = cpuKernelNum;
            MemoryCapacity      = memoryCapacity;
        }

        /// <summary>
        /// Copies all eleven activity fields after the base copy; keep this list in step with the
        /// properties below.
        /// </summary>
        public GLogActive( GLogActive userLog ) : base( userLog )
        {
            OSVersion           = userLog.OSVersion;
            DeviceModel         = userLog.DeviceModel;
            Merchant            = userLog.Merchant;
            NetType             = userLog.NetType;
            ResolutionWidth     = userLog.ResolutionWidth;
            ResolutionHeight    = userLog.ResolutionHeight;
            Bitsperpel          = userLog.Bitsperpel;
            CpuType             = userLog.CpuType;
            CpuFrequency        = userLog.CpuFrequency;
            CpuKernelNum        = userLog.CpuKernelNum;
            MemoryCapacity      = userLog.MemoryCapacity;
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
            // Width and height are separate int fields rather than one string.
            get { return GetProperty<int>( "ResolutionWidth" ); }
            set { SetProperty( value , "ResolutionWidth" ); }
        }

        [ParseFieldName( "resolutionHeight" )]
        public int ResolutionHeight
        {
            get { return GetProperty<int>( "ResolutionHeight" ); }
            set { SetProperty( value , "ResolutionHeight" ); }
        }

        /// <summary>
        /// Key and field name both keep the Bitsperpel spelling; changing either changes where the
        /// value is written or read.
        /// </summary>
        [ParseFieldName( "bitsperpel" )]
        public String Bitsperpel
        {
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
    public class GLogCharacterLogin : UserBaseLog
    {
        /// <summary>
        /// Character login log, which records only the restaurant level beyond the base fields.
        /// </summary>
        public GLogCharacterLogin( )
        {
        }

        public GLogCharacterLogin( DateTime eventTime, String mid, String ip, int restaurantLevel )
            : base( eventTime , mid , ip )
        {
            RestaurantLevel = restaurantLevel;
        }

        public GLogCharacterLogin( GLogCharacterLogin userLog ) : base( userLog )
        {
            RestaurantLevel = userLog.RestaurantLevel;
        }

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "restaurantLevel" )]
        public int RestaurantLevel
        {
            // Uses the same RestaurantLevel key and field name as GLogCharacterLogout.
            get { return GetProperty<int>( "RestaurantLevel" ); }
            set { SetProperty( value , "RestaurantLevel" ); }
        }

        #endregion
    }

    // ===========================================================================
    public class GLogCharacterLogout : UserBaseLog
    {
        public GLogCharacterLogout( )
        {
        }

        /// <summary>
        /// Records coin and diamond counts as ints and online time as a double.
        /// </summary>
        public GLogCharacterLogout( DateTime eventTime, String mid, String ip, int coin, int diamond, double onlineTime, int restaurantLevel )
            : base( eventTime , mid , ip )
        {
            Coin = coin;
            Diamond = diamond;
            OnlineTime = onlineTime;
            RestaurantLevel = restaurantLevel;
        }

        /// <summary>
        /// Copies the four logout fields after the base copy.
        /// </summary>
        public GLogCharacterLogout( GLogCharacterLogout userLog ) : base( userLog )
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
            // OnlineTime is read back as a double; its unit is whatever the caller passed in.
            get { return GetProperty<double>( "OnlineTime" ); }
            set { SetProperty( value , "OnlineTime" ); }
        }

        [ParseFieldName( "restaurantLevel" )]
        public int RestaurantLevel
        {
            get { return GetProperty<int>( "RestaurantLevel" ); }
            set { SetProperty( value , "RestaurantLevel" ); }
        }

        #endregion
    }
}
