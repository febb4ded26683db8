using System;
using System.Collections;
using System.Collections.Generic;
using BraleTix.Net;
using Newtonsoft.Json;

namespace MessageControlSpace
{
	/// <summary>
	/// Queue of decoded server messages: the socket thread adds frames, NetControl reads them on the
	/// main thread as {type, obj} tables.
	/// </summary>
	public class MessageControl
	{
		private readonly Queue<KeyValuePair<byte, object>> _messages = new Queue<KeyValuePair<byte, object>>();

		/// <summary>
		/// Decodes one frame's JSON into the class its MessageType carries; types with no payload
		/// (pings, refresh pushes) and unknown types are queued with a null obj.
		/// </summary>
		public void AddMessage(byte type, string json)
		{
			Type payload = PayloadType((MessageType)type);
			object obj = payload == null || string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, payload);
			lock (_messages) {
				_messages.Enqueue(new KeyValuePair<byte, object>(type, obj));
			}
		}

		public bool ReadMessage(ref Hashtable table)
		{
			KeyValuePair<byte, object> message;
			lock (_messages) {
				if (_messages.Count == 0) {
					return false;
				}
				message = _messages.Dequeue();
			}
			if (table == null) {
				table = new Hashtable();
			}
			table["type"] = message.Key;
			table["obj"] = message.Value;
			return true;
		}

		private static Type PayloadType(MessageType type)
		{
			switch (type) {
			case MessageType.Res_Fail: return typeof(FailRes);
			case MessageType.Res_Login: return typeof(LoginRes);
			case MessageType.Res_ServerTime: return typeof(ServerTimeRes);
			case MessageType.Res_WeekSign: return typeof(WeekSignRes);
			case MessageType.Res_SignData: return typeof(SignDataRes);
			case MessageType.Res_Exchange: return typeof(MallBuyRes);
			case MessageType.Res_Friend:
			case MessageType.Res_FriendReturn:
			case MessageType.SM_FriendRequest: return typeof(FriendRes);
			case MessageType.SM_AnnounceNotice: return typeof(PublishNoticeSM);
			case MessageType.SM_RefreshDiamond: return typeof(DiamondSM);
			case MessageType.SM_FriendNotice: return typeof(FriendNoticeSM);
			default: return null;
			}
		}
	}
}
