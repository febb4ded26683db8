namespace BraleTix.Net
{
	// Replies and pushes from the server, decoded by MessageControl and read by NetControl.

	public class FailRes
	{
		/// <summary>0 server maintenance, 1 bad request, 2 not enough diamonds, 3 already signed,
		/// 4 unknown code, 5 code already used, 6 reward already claimed, 8 not logged in.</summary>
		public int FailCode;
	}

	public class LoginRes
	{
		public long UserID;
		/// <summary>0 on success, otherwise the "loginError" + Code text.</summary>
		public int Code;
		/// <summary>Seconds since 1970-01-01 UTC.</summary>
		public double ServerUTC;
	}

	public class ServerTimeRes
	{
		/// <summary>Seconds since 1970-01-01 UTC.</summary>
		public double StartDate;
	}

	public class SignGift
	{
		/// <summary>Item id as in Constants.ItemName (10001 diamonds, 20001 coins, boosters).</summary>
		public int ID;
		public int Count;
	}

	public class WeekSignRes
	{
		/// <summary>Days signed this week after this sign, bit 0 = Monday.</summary>
		public int SignDay;
		public SignGift[] Gifts;
	}

	public class SignDataRes
	{
		/// <summary>Days signed this week, bit 0 = Monday.</summary>
		public int SignDays;
		/// <summary>Today in the server's week, 0 = Monday.</summary>
		public int WeekDay;
		/// <summary>Make-up signs made this week.</summary>
		public int ReSign;
		/// <summary>The gifts of each day of the week, Monday first.</summary>
		public SignGift[][] DayGifts;
	}

	public class MallBuyRes
	{
		/// <summary>Diamond balance after the purchase.</summary>
		public int Diamond;
	}

	/// <summary>
	/// UserID is the player receiving the message, FriendID the other player.
	/// </summary>
	public class FriendRes
	{
		public long UserID;
		public long FriendID;
		public byte Opreate;
	}

	public class PublishNoticeSM
	{
		public string Title;
		public string Content;
	}

	public class DiamondSM
	{
		public int Diamond;
	}

	public class FriendNoticeSM
	{
		public long FriendID;
		public int Level;
		public int Score;
	}
}
