namespace BraleTix.Net
{
	// Requests sent by NetManager; each goes out as JSON under its MessageTag.

	public class LoginReq
	{
		public long UserID;
		public byte PhoneOS;
		public string Ticket;
		public string Deviceid;
		public string ApplicationChannel;

		public void SetTicket(string t) { Ticket = t; }
		public void SetDeviceid(string d) { Deviceid = d; }
		public void SetApplicationChannel(string c) { ApplicationChannel = c; }
	}

	public class LoginOutReq
	{
		public long UserID;
		/// <summary>Standard-currency balance at logout.</summary>
		public int Coin;
	}

	public class SaveReq
	{
		public long UserID;
	}

	public class ServerTimeReq
	{
		public long UserID;
	}

	public class SignReq
	{
		public long UserID;
		/// <summary>Days back from today: 0 signs today, 1 makes up yesterday, and so on.</summary>
		public byte Offset;
	}

	public class SignDataReq
	{
		public long UserID;
	}

	public class CDKGiftReq
	{
		public long UserID;
		public string CDK;

		public void SetCDK(string cdk) { CDK = cdk; }
	}

	public class InfoRelatedReq
	{
		public long UserID;
	}

	public class MallBuyReq
	{
		public long UserID;
		/// <summary>Mall id from Constants.MallInfoId.</summary>
		public int ProductID;
		/// <summary>Count, or the diamond price when ProductID is Constants.MallDiamondId.</summary>
		public int Num;
	}

	/// <summary>
	/// Sent under FriendReq (1 ask, 2 remove), FriendReturnReq (1 accept, 0 refuse) and
	/// FriendEnergyReq (gift a life).
	/// </summary>
	public class FriendReq
	{
		public long UserID;
		public long FriendID;
		public byte Opreate;
	}

	public class FrendNoticeReq
	{
		public long UserID;
		public int Level;
		public int Score;
	}

	public class RestaurantLVReq
	{
		public long UserID;
		public int RestaurantLV;
	}

	public class AchievementReq
	{
		public long UserID;
		public int AchievementId;
	}
}
