/*
 * Keeps one shared network front end for the game client, created on first use of Instance.
 * Creation starts a background thread that moves a local copy of server time forward once a second
 * and, while connected, asks the server for its time every 600 ticks. StartNet must run before any
 * Send method has an effect, since each returns false while no socket exists. StartNet also
 * creates the message queue that GetOneNetRecvData reads from. Each Send method builds a request
 * carrying the player's id, parsed from the primary social network, and passes it to the socket
 * with its message tag.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System;
using System.Security.Cryptography;
using System.Threading;
using BraleTix;
using LANTAVAN.Server;

namespace BraleTix.Net
{
	public class NetManager	{
        /// <summary>
        /// One tick is one second, so 600 ticks gives a time request about every ten minutes.
        /// </summary>
        private const int MAX_SERVER_TIME = 600;
        ChefSocket		   _myGFSocket = null;
        private MessageControlSpace.MessageControl _messageControl;

        /// <summary>
        /// Ticks since the last time request; only the clock thread changes it.
        /// </summary>
        private System.Int32 _timeCount = 0;
        /// <summary>
        /// Starts from the device's UTC clock and is only ticked forward until something assigns
        /// ServerTimeUTC.
        /// </summary>
        private System.DateTime _serverTime = System.DateTime.UtcNow;
        private readonly object _serverTimeLock = new object();
        System.Threading.Thread _timeThread = null;
		//构造函数
		public NetManager () {
            // The clock starts on the first access to Instance, even before StartNet, so
            // GetNetConnect is polled with no socket until then.
            _timeThread = new System.Threading.Thread(TimeThread);
            _timeThread.IsBackground = true;
            _timeThread.Start();
        }
        private static NetManager _instance = null;
        public static NetManager Instance {
            get {
                if (_instance == null) {
                    _instance = new NetManager();
                }
                return _instance;
            }
        }
        private void TimeThread()
        {
                // The loop has no exit, so the thread runs for the life of the process.
                while (true)
                {
                
                  _timeCount++;
                  // While disconnected the counter keeps climbing past 600. For example, after 900
                  // ticks offline the first connected tick sees 900 >= 600, so it sends at once
                  // and resets the count to zero.
                  if (_timeCount >= MAX_SERVER_TIME && GetNetConnect ())
                  {
                      _timeCount = 0;
                      try
                      {
                          SendServerTime();
                      }
                      catch (Exception e)
                      {
                          Debug.LogException(e);
                      }
                  }
                  // Each pass adds exactly one second to the clock, whether or not a request was
                  // sent.
                  lock (_serverTimeLock)
                  {
                      _serverTime = _serverTime.AddSeconds(1);
                  }
                  System.Threading.Thread.Sleep(1000);
                }
        }
        
        public DateTime ServerTimeUTC
        {
            get{lock (_serverTimeLock) {return _serverTime;}} 
            set{lock (_serverTimeLock) {_serverTime = value;}} 
        }

        public DateTime ServerTimeNow
        {
            // Applies a fixed eight-hour offset, so 16:30 UTC reads as 00:30 on the next day.
            get{return ServerTimeUTC.AddHours(8);} 
        }
		public void StartNet () {
            // The old socket is closed before it is replaced. The queue is replaced as well, so
            // messages still unread in the old queue can no longer be reached.
            if (_myGFSocket != null)
            {
                 _myGFSocket.SocketClose();
            }
            _messageControl = new MessageControlSpace.MessageControl();
            _myGFSocket = new ChefSocket(this,_messageControl);
		}
        public void StopNet()
        {
            // The socket reference is kept. GetNetConnect then depends on the closed socket's own
            // start flag, and Send calls still go to it.
            if (_myGFSocket == null) return;
            _myGFSocket.SocketClose();
        }

        public bool GetNetConnect()
        {
            if (_myGFSocket == null)
            {
                return false;
            }
            return _myGFSocket.GetSocketStartFlag();
        }

        /// <summary>
        /// Does nothing before StartNet; otherwise it passes the background state to the socket.
        /// </summary>
        public void SetInBackstage(bool bIn)
        {
            if (_myGFSocket == null)
            {
                return;
            }
            _myGFSocket.SetInBackstage(bIn);
        }

        /// <summary>
        /// Fills table with one received message and returns whatever ReadMessage reports; returns
        /// false before StartNet.
        /// </summary>
        public bool GetOneNetRecvData (ref Hashtable table) {
            if (_messageControl == null) {
                return false;
            }
            return _messageControl.ReadMessage(ref table);
        }

        public bool SendLogin(long userId, string ticket)
        {
            if (_myGFSocket == null) return false;

            LoginReq msg = new LoginReq();
            msg.UserID = userId;
            msg.PhoneOS = Constants.PhoneOS;
            msg.SetTicket(ticket);
            // The device's unique identifier goes with the login so the server receives it along
            // with the ticket.
            msg.SetDeviceid (UnityEngine.SystemInfo.deviceUniqueIdentifier);
            msg.SetApplicationChannel(FenreNixSocialNetwork.ApplicationChannel);
            return _myGFSocket.SendMassage((byte)MessageTag.LoginReq, msg);
        }
        //存储网络数据
        public bool SendSave()
        {
            if (_myGFSocket == null) return false;

            SaveReq msg = new SaveReq();
            // long.Parse throws if the social user id is null or not numeric, for example before
            // the social login finishes. Every Send method below has the same requirement.
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            return _myGFSocket.SendMassage((byte)MessageTag.SaveReq, msg);
        }

        public bool SendWeekSign(byte offset)
        {
            if (_myGFSocket == null) return false;

            SignReq msg = new SignReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.Offset = offset;
            return _myGFSocket.SendMassage((byte)MessageTag.SignReq, msg);
        }

        public bool SendSignData()
        {
            if (_myGFSocket == null) return false;

            SignDataReq msg = new SignDataReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            return _myGFSocket.SendMassage((byte)MessageTag.SignDataReq, msg);
        }

        public bool SendLoginOut()
        {
            if (_myGFSocket == null) return false;

            LoginOutReq msg = new LoginOutReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            // The current standard-currency balance is sent with the logout.
            msg.Coin = WalletAssistant.StdCurrency;
            return _myGFSocket.SendMassage((byte)MessageTag.LoginOutReq, msg);
        }

        public bool SendCDKGift(string cdk)
        {
            if (_myGFSocket == null) return false;

            CDKGiftReq msg = new CDKGiftReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.SetCDK(cdk);
            return _myGFSocket.SendMassage((byte)MessageTag.CDKGiftReq, msg);
        }

        public bool SendInfoRelated()
        {
            if (_myGFSocket == null) return false;

            InfoRelatedReq msg = new InfoRelatedReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            return _myGFSocket.SendMassage((byte)MessageTag.InfoRelatedReq, msg);
        }

        public bool SendServerTime()
        {
            if (_myGFSocket == null) return false;

            ServerTimeReq msg = new ServerTimeReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            // The clock thread sends this request on its 600-tick schedule, and it may also be
            // called directly.
            return _myGFSocket.SendMassage((byte)MessageTag.Sever_Time, msg);
        }

        public bool SendMallBuy(int productID, int num)
        {
            if (_myGFSocket == null) return false;

            MallBuyReq msg = new MallBuyReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.ProductID = productID;
            msg.Num = num;
            return _myGFSocket.SendMassage((byte)MessageTag.MallBuyReq, msg);
        }

        public bool SendFriend(string friendID, byte Opreate)
        {
            if (_myGFSocket == null) return false;

            FriendReq msg = new FriendReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            // friendID must be a numeric string, or long.Parse throws before anything is sent.
            msg.FriendID = long.Parse(friendID);
            msg.Opreate = Opreate;
            return _myGFSocket.SendMassage((byte)MessageTag.FriendReq, msg);
        }

        public bool SendFriendReturn(string friendID, byte Opreate)
        {
            if (_myGFSocket == null) return false;

            FriendReq msg = new FriendReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.FriendID = long.Parse(friendID);
            msg.Opreate = Opreate;
            // The payload is the same as in SendFriend; only the message tag tells the server
            // which action this is.
            return _myGFSocket.SendMassage((byte)MessageTag.FriendReturnReq, msg);
        }

        public bool SendFriendEnergy(string friendID, byte Opreate)
        {
            if (_myGFSocket == null) return false;

            FriendReq msg = new FriendReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.FriendID = long.Parse(friendID);
            msg.Opreate = Opreate;
            // The payload is the same again, sent under the energy tag.
            return _myGFSocket.SendMassage((byte)MessageTag.FriendEnergyReq, msg);
        }

        public bool SendFriendNotice(int level, int score)
        {
            if (_myGFSocket == null) return false;

            FrendNoticeReq msg = new FrendNoticeReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.Level = level;
            msg.Score = score;
            // Sends the given level and score along with the player id.
            return _myGFSocket.SendMassage((byte)MessageTag.FrendNoticeReq, msg);
        }

        public bool SendRestaurantLV(int level)
        {
            if (_myGFSocket == null) return false;

            RestaurantLVReq msg = new RestaurantLVReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            msg.RestaurantLV = level;
            // Sends the restaurant level as given, with no range check here.
            return _myGFSocket.SendMassage((byte)MessageTag.RestaurantLVReq, msg);
        }

        public bool SendAchievement(int id)
        {
            if (_myGFSocket == null) return false;

            AchievementReq msg = new AchievementReq();
            msg.UserID = long.Parse(SocialModule.SocialMediator.PrimaryNetwork.UserId);
            // Sends one achievement id per request, so each id needs its own call.
            msg.AchievementId = id;
            return _myGFSocket.SendMassage((byte)MessageTag.AchievementReq, msg);
        }
    }
}
