/*
 * Holds the game's fixed settings and the builders for a new player's starting data. Most members
 * are consts or shared readonly results. Each INITIAL_* property builds a brand-new object graph
 * every time it is read, and INITIAL_USER combines the game state, wallet, support, user info and
 * achievement builders into one fresh profile. IsFirstLoginToday reads and rewrites a day stamp on
 * disk. The ItemIcon, ItemName, ItemType and MallInfoId switches translate between mall item ids,
 * store product strings, icon names, display names and booster types.
 */
using LANTAVAN.Utilities;
using System.Collections.Generic;
using System;
using LANTAVAN.Server.Core.LocalData;
using BraleTix.Net;

namespace LANTAVAN.Server
{
    /// <summary>
    /// 存放可变的常量，包括：
    /// 1、东西的名字
    /// 2、游戏的属性，如生命、金币、钻石等数量值
	/// 3、本地用到的信息，如本地初始化信息
    /// </summary>
    public static class Constants
	
    {
		#region 服务器变量
        public const string APPLICATION_ID = "YOUR_APPLICATION_ID";
        public const string SERVER_URL = "http://chef-server.example/parse/";
        public const string LOGIN_SERVER = "chef-server.example";
        public const int LOGIN_PORT = 3000;
        /// <summary>
        /// These failure results are single static instances, so every caller that returns one
        /// hands back the same object.
        /// </summary>
        public static readonly ServerResult NO_CONNECTION_RESULT = new ServerResult(false, "100", "No Internet Connection");
        public static readonly ServerResult NULL_PAYLOAD_RESULT = new ServerResult(false, "-1", "Payload is Null");
        public static readonly ServerResult NULL_USER_RESULT = new ServerResult(false, "-1", "User is Null");
        public static readonly ServerResult TIME_OUT_RESULT = new ServerResult(false, "TimeOut", "Server Call Timed Out");
        public const string SERVER_FILE = "/Parse.settings";
		public const string USER_INCLUDES = "gameState.metaGameState.wallet.support";
		public const byte PhoneOS = 1;//1-android   2-ios 3-wp
		/// <summary>
		/// Unlike the consts around it, this is a mutable static, and MallInfoId returns its
		/// current value for any product string it does not recognise.
		/// </summary>
		public static int MallDiamondId = 90001;
		#endregion

		#region 账号常量
        public const int USERNAME_LENGTH = 10;
        public const string USERNAME_PREFIX = "";
        /// <summary>
        /// The pool leaves out the digit 0, so it holds 35 characters: 9 digits and 26 letters.
        /// </summary>
        public const string CHARACTERS = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public const string OFFLINE_USERNAME = "OFFLINEUSER";
        public const string INIT_USERNAME = "NotIntialized";
		#endregion

		#region 游戏常量
        public const int INITIAL_LIVES = 5;                     // Empty character starts the game with 5 lives
        public const int MAX_LIVES = 5;                         // This is the maximum number of lives
        public const int INITIAL_PREM_CURRENCY = 500;             // We are giving empty profile a starting bonus of 500 diamonds
        public const int INITIAL_STD_CURRENCY = 0;              // We are giving empty profile a starting bonus of 0 gold
        public const int LEVELS_PER_REGION = 30;
        public const int INITIAL_RESTAURANT_SIZE = 2;
        public const int FACEBOOK_CURRENCY_BONUS = 0;
        public const int MOVES_FROM_MESSAGES = 3;
		#endregion

		#region 初始化常量
        /// <summary>
        /// Each read returns a new list of nine entries, so a caller may edit its copy without
        /// affecting later reads; the sixth and seventh entries are the same string.
        /// </summary>
        public static List<string> INTIAL_RESTAURANT_CONFIGURATION
        {
            get
            {
                // Add in the boilerplate configuration
                return new List<string>()
                {
                    "hb.r.thm.md.t0",
                    "hb.r.flr.md.t0",
                    "hb.r.wndw.md.t0",
                    "hb.r.lght.md.t0",
                    "hb.r.tbl.na.empty",
                    "hb.r.prp.na.empty",
                    "hb.r.prp.na.empty",
                    "hb.r.ftr.na.empty",
                    "hb.r.mtrd.na.empty"
                };
            }
        } 

        
        /// <summary>
        /// Built from the restaurant configuration list; the HashSet keeps only one copy of the
        /// repeated entry, so nine list entries become eight products.
        /// </summary>
        public static HashSet<string> INTIAL_PRODUCTS{
            get{
                // Give these this empty profile
                return new HashSet<string>( INTIAL_RESTAURANT_CONFIGURATION );
            }
        }
        
        // Sets the initial gamestate for this profile
        public static GameState INITIAL_GAME_STATE
        { 
            get
            {
                // Every read builds new lists and a new Restaurant, so two profiles never share
                // collections. Boosters gets one zero per BoosterType value; an enum with 8 values
                // would give eight zeros.
                return new GameState()
                {
                    // One empty booster count per booster type
                    Boosters = new List<int> (new int[System.Enum.GetValues(typeof(BoosterType)).Length]),

                    Lives = INITIAL_LIVES,

                    // Fresh sets of blank scores / stars / tutorials can be safely created
                    Scores = new List<int>(),
                    Stars = new List<int>(),
                    NonLinTutesComplete = new List<int>(),

                    // The initial restauarnat data can be built from the restaurant constants
                    RestaurantData = new GameState.Restaurant
                    (
                        INITIAL_RESTAURANT_SIZE,
                        0,
                        INTIAL_RESTAURANT_CONFIGURATION,                    
                        new  List<int>(),
                        new List<int>()
                    ),

                    // Fresh event progress tracking can be set up
                    EventProgress = new Dictionary<string, IntVector2>()
                };

            }
        }

        
        // Sets the initial wallet for this profile
        static Wallet INITIAL_WALLET
        { 
            get
            {
                // Durable purchases are seeded with the eight distinct entries from
                // INTIAL_PRODUCTS, and StdCurrency is set with a literal 0, the same value as
                // INITIAL_STD_CURRENCY.
                return new Wallet()
                {
                    // Everyone starts with a bonus of 500 premium points
                    PremCurrency = INITIAL_PREM_CURRENCY,
                    
                    // Everyone starts with 0 standard currency
                    StdCurrency = 0,

                    // These should be the products that we start out with
                    DurablePurchases = INTIAL_PRODUCTS,
                    
                    // No Receipts
                    FiatReceipts = new List<string>(),
                    
                    // No virtuals
                    VirtualReceipts = new List<string>()
                };
            }
        }        
        
        // Sets the initial support data for this profile
        static Support INITIAL_SUPPORT
        { 
            get
            {
                // Records the extended build version at profile creation and starts with an empty
                // device list.
                return new Support()
                {                    
                    Version = BuildVersion.Version.extended,
                    Devices = new List<string>(),
                };
            }
        }

		static UserInfo INITIAL_USERINFO
		{
			get
			{
				// GetRandomName may load the nickname CSV on first use. Gender takes index 1 and
				// constellation takes index 0 of their localized lists, and either becomes an
				// empty string if its list is too short.
				return new UserInfo()
				{
					UserName = UserInfoAssistant.GetRandomName,
					Gender = UserInfoAssistant.GetGender(1),
					Constellation = UserInfoAssistant.GetConstellation(0),
					Age = 18,
					HeadImage = "1"
				};
			}
		}

		static LocalAchievement INITIAL_ACHIEVEMENT
		{
			get
			{
				// Both achievement lists start empty.
				return new LocalAchievement()
				{
					GotList = new List<bool>(),
					ProgressList = new List<int>()
				};
			}
		}

        /// <summary>
        /// Sets the initial local user profile for the game
        /// </summary>
        public static User INITIAL_USER
        {
            get
            {
                // Each read calls every builder again, so each read yields a new random user name
                // and new collections; ModifiedAt is taken from NetManager.Instance.ServerTimeUTC
                // at the moment of the read.
                return new User()
                {
                    Username = INIT_USERNAME,
					SocialNetworkId = string.Empty,
                    ModifiedAt = NetManager.Instance.ServerTimeUTC,
                    GameState = INITIAL_GAME_STATE,
                    Wallet = INITIAL_WALLET,               
                    Support = INITIAL_SUPPORT,
                    Messages = new Messages()
                    {
                        Unread = new List<string>()
                    },
					UserInfo = INITIAL_USERINFO,
					Achievement = INITIAL_ACHIEVEMENT
                };
            }
        }

        /// <summary>
        /// 是否第一次登陆
        /// </summary>
        public static bool IsFirstLoginToday
        {
            get
            {
                var initLogin = true; // 是否第一次
                // The getter has a side effect: unless it returns early, it overwrites the stamp
                // with the current server time. The first read of a day therefore returns true,
                // and later reads that day return false.
                if (FileIO.FileExists("FirstLoginToday", string.Empty))
                {
                    var data = FileIO.ReadFromDisk<byte[]>("FirstLoginToday", string.Empty);
                    // The write below serializes the time and then encodes the bytes, so this read
                    // decodes first and deserializes second.
                    var lastDate = FileIO.Deserialize<DateTime>(Obfuscator.DeObfuscate(data));
                    var now = NetManager.Instance.ServerTimeNow;

                    // Only the calendar date is compared, not the time of day. A stamp from 23:59
                    // and a read at 00:01 the next day give true.
                    if (lastDate.Year == now.Year && lastDate.Month == now.Month && lastDate.Day == now.Day)
                    {
                        return false;
                    }
                }
                var bytesNow = FileIO.SerializeToBytes(NetManager.Instance.ServerTimeNow);
                FileIO.WriteToDisk(Obfuscator.Obfuscate(bytesNow), "FirstLoginToday", string.Empty);

                return initLogin;
            }
        }
		#endregion

		#region 商品配置
		/// <summary>
		/// 商品Mall ItemId 转换 商品Icon
		/// </summary>
		/// <returns>The icon.</returns>
		/// <param name="itemId">Identifier.</param>
		public static string ItemIcon(int itemId)
		{
			// Any id not listed reaches the default branch and returns an empty string.
			string itemIcon = string.Empty;
			switch (itemId) {
			case 10001:
				itemIcon = "BoosterDiamond";
				break;
			case 20001:
				itemIcon = "BoosterCoin";
				break;
			case 30001:
				itemIcon = "BoosterFirework";
				break;
			case 31001:
				itemIcon = "BoosterMatchbox";
				break;
			case 32001:
				itemIcon = "BoosterMulti";
				break;
			case 33001:
				itemIcon = "BoosterPot";
				break;
			case 40001:
				itemIcon = "BoosterSpatula";
				break;
			case 41001:
				itemIcon = "BoosterAirdrop";
				break;
			case 42001:
				itemIcon = "BoosterSwap";
				break;
			case 43001:
				itemIcon = "BoosterBlowtorch";
				break;
			case 44001:
				itemIcon = "BoosterMoreMoves";
				break;
			case 50001:
				itemIcon = "LifeTimerIcon";
				break;
			case 51001:
				itemIcon = "MsgIconLife";
				break;
			default:
				break;
			}

			return itemIcon;
		}

		/// <summary>
		/// 商品Mall ItemId 转换 商品中文名
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		public static string ItemName(int itemId)
		{
			// Uses the same id set as ItemIcon; any other id returns an empty string.
			string itemName = string.Empty;
			switch (itemId) {
			case 10001:
				itemName = "钻石";
				break;
			case 20001:
				itemName = "金币";
				break;
			case 30001:
				itemName = "焰火";
				break;
			case 31001:
				itemName = "火柴盒";
				break;
			case 32001:
				itemName = "多个炸弹";
				break;
			case 33001:
				itemName = "魔法锅";
				break;
			case 40001:
				itemName = "锅铲";
				break;
			case 41001:
				itemName = "空投";
				break;
			case 42001:
				itemName = "免费交换";
				break;
			case 43001:
				itemName = "喷枪";
				break;
			case 44001:
				itemName = "步数";
				break;
			case 50001:
				itemName = "生命时间";
				break;
			case 51001:
				itemName = "生命点数";
				break;
			default:
				break;
			}
			
			return itemName;
		}

		/// <summary>
		/// 获取商品类型 传入游戏物品ID
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		public static BoosterType ItemType (int itemId)
		{
			// Airdrop is the starting value, so any id not listed, including the diamond, coin and
			// life ids, comes back as Airdrop.
			BoosterType bType = BoosterType.Airdrop;
			switch (itemId) {
			case 30001:
				bType = BoosterType.Firework;
				break;
			case 31001:
				bType = BoosterType.Matchbox;
				break;
			case 32001:
				bType = BoosterType.Multi;
				break;
			case 33001:
				bType = BoosterType.Pot;
				break;
			case 40001:
				bType = BoosterType.Spatula;
				break;
			case 41001:
				bType = BoosterType.Airdrop;
				break;
			case 42001:
				bType = BoosterType.Swap;
				break;
			case 43001:
				bType = BoosterType.Blowtorch;
				break;
			default:
				break;
			}
			return bType;
		}

		/// <summary>
		///根据mall_info表的id转换成游戏内的物品Id
		/// </summary>
		/// <returns>游戏内物品Id.</returns>
		/// <param name="productId">Product identifier.</param>
		public static int MallInfoId (string productId)
		{
			// Packs of the same booster kind differ only in size and each maps to its own id; for
			// example, the three matchbox packs map to 31001, 31002 and 31003. Ids such as 30002
			// have no case in ItemIcon or ItemName, which return empty strings for them.
			int mallId = -1;
			switch (productId) {
				case "hb.booster.firework.3":
					mallId = 30001;
					break;
				case "hb.booster.firework.9":
					mallId = 30002;
					break;
				case "hb.booster.firework.18":
					mallId = 30003;
					break;
				case "hb.booster.matchbox.3":
					mallId = 31001;
					break;
				case "hb.booster.matchbox.6":
					mallId = 31002;
					break;
				case "hb.booster.matchbox.9":
					mallId = 31003;
					break;
				case "hb.booster.multi.3":
					mallId = 32001;
					break;
				case "hb.booster.multi.9":
					mallId = 32002;
					break;
				case "hb.booster.multi.18":
					mallId = 32003;
					break;
				case "hb.booster.pot.3":
					mallId = 33001;
					break;
				case "hb.booster.pot.9":
					mallId = 33002;
					break;
				case "hb.booster.pot.18":
					mallId = 33003;
					break;
				case "hb.booster.spatula.3":
					mallId = 40001;
					break;
				case "hb.booster.spatula.9":
					mallId = 40002;
					break;
				case "hb.booster.spatula.18":
					mallId = 40003;
					break;
				case "hb.booster.airdrop.1":
					mallId = 41001;
					break;
				case "hb.booster.swap.3":
					mallId = 42001;
					break;
				case "hb.booster.swap.9":
					mallId = 42002;
					break;
				case "hb.booster.swap.18":
					mallId = 42003;
					break;
				case "hb.booster.blowtorch.1":
					mallId = 43001;
					break;
				case "hb.booster.steps.1":
					mallId = 44001;
					break;
				case "hb.lives.refill":
					mallId = 50001;
					break;
				default:
					// Any unrecognised product string, including null, falls back to the current
					// MallDiamondId.
					mallId = Constants.MallDiamondId;
					break;
			}
			return mallId;
		}
		#endregion
    }
}
