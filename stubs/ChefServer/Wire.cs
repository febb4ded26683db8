// Stand-in for the game's socket server: the wire format and message codes it shares with the game's ChefSocket.
using System;
using System.IO;
using System.Text;

namespace ChefServer
{
	/// <summary>
	/// One frame: a 4-byte little-endian length of what follows, one code byte (a request tag from
	/// the game, a reply type from us), then the message as UTF-8 JSON.
	/// </summary>
	static class Wire
	{
		// Request tags (the game's BraleTix.Net.MessageTag).
		public const byte LoginReq = 1, LoginOutReq = 2, SaveReq = 3, ServerTimeReq = 4, SignReq = 5, SignDataReq = 6,
			CDKGiftReq = 7, InfoRelatedReq = 8, MallBuyReq = 9, FriendReq = 10, FriendReturnReq = 11, FriendEnergyReq = 12,
			FriendNoticeReq = 13, RestaurantLVReq = 14, AchievementReq = 15;

		// Reply and push types (the game's BraleTix.Net.MessageType).
		public const byte Res_Ping = 1, Res_Fail = 2, Res_Login = 3, Res_ServerTime = 4, Res_WeekSign = 5, Res_SignData = 6,
			Res_ExchangeActive = 7, Res_Exchange = 8, Res_Friend = 9, Res_FriendReturn = 10, Res_UpdateKing = 11,
			SM_AnnounceNotice = 101, SM_RefreshAnnounce = 102, SM_RefreshDiamond = 103, SM_RefreshMessage = 104,
			SM_FriendRequest = 105, SM_FriendNotice = 106;

		// FailRes codes.
		public const int FailMaintenance = 0, FailBadRequest = 1, FailNoDiamonds = 2, FailSigned = 3, FailNoCode = 4,
			FailCodeUsed = 5, FailClaimed = 6, FailNotLoggedIn = 8;

		public static byte[] Build(byte code, string json)
		{
			byte[] body = Encoding.UTF8.GetBytes(json);
			byte[] frame = new byte[5 + body.Length];
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), body.Length + 1);
			if (!BitConverter.IsLittleEndian) Array.Reverse(frame, 0, 4);
			frame[4] = code;
			Buffer.BlockCopy(body, 0, frame, 5, body.Length);
			return frame;
		}

		/// <summary>Reads one frame; false when the stream ends between frames.</summary>
		public static bool Read(Stream stream, out byte code, out string json)
		{
			code = 0; json = null;
			byte[] head = new byte[4];
			if (!ReadAll(stream, head, true)) return false;
			if (!BitConverter.IsLittleEndian) Array.Reverse(head);
			int length = BitConverter.ToInt32(head, 0);
			if (length < 1 || length > 1 << 20) throw new IOException("bad frame length " + length);
			byte[] body = new byte[length];
			ReadAll(stream, body, false);
			code = body[0];
			json = Encoding.UTF8.GetString(body, 1, length - 1);
			return true;
		}

		static bool ReadAll(Stream stream, byte[] buffer, bool endAllowed)
		{
			for (int done = 0; done < buffer.Length; )
			{
				int n = stream.Read(buffer, done, buffer.Length - done);
				if (n <= 0)
				{
					if (endAllowed && done == 0) return false;
					throw new EndOfStreamException("connection closed inside a frame");
				}
				done += n;
			}
			return true;
		}
	}
}
