namespace BraleTix.Net
{
	/// <summary>
	/// Code byte of each request the client sends (see MessageFrame).
	/// </summary>
	public enum MessageTag : byte
	{
		LoginReq = 1,
		LoginOutReq = 2,
		SaveReq = 3,
		Sever_Time = 4,
		SignReq = 5,
		SignDataReq = 6,
		CDKGiftReq = 7,
		InfoRelatedReq = 8,
		MallBuyReq = 9,
		FriendReq = 10,
		FriendReturnReq = 11,
		FriendEnergyReq = 12,
		FrendNoticeReq = 13,
		RestaurantLVReq = 14,
		AchievementReq = 15
	}

	/// <summary>
	/// Code of each reply (Res_) and server push (SM_); sent as the frame's code byte, so every
	/// value fits in a byte.
	/// </summary>
	public enum MessageType
	{
		Res_Ping = 1,
		Res_Fail = 2,
		Res_Login = 3,
		Res_ServerTime = 4,
		Res_WeekSign = 5,
		Res_SignData = 6,
		Res_ExchangeActive = 7,
		Res_Exchange = 8,
		Res_Friend = 9,
		Res_FriendReturn = 10,
		Res_UpdateKing = 11,
		SM_AnnounceNotice = 101,
		SM_RefreshAnnounce = 102,
		SM_RefreshDiamond = 103,
		SM_RefreshMessage = 104,
		SM_FriendRequest = 105,
		SM_FriendNotice = 106
	}
}
