#if !NO_UNITY
using UnityEngine;
#endif

namespace LANTAVAN.Utilities
{
	public class FastPackWrapper : ISerialize
	{
		public FastPackWrapper()
		{
		}

		public string SerializeToString (object obj)
		{
			string serialized = FastJson.Serialize(obj);
			return serialized;
		}
	
		public byte[] SerializeToBytes (object obj)
		{
			string serialized = FastJson.Serialize(obj);
			byte[] bytes = SerializeBytes<string>(serialized);
			return bytes;
		}
		
		public T Deserialize<T>(string str)
		{
			T returnValue = FastJson.Deserialize<T>(str);
			return returnValue;
		}
		
		public T Deserialize<T>(byte[] bytes)
		{
			string str = DeserializeBytes<string>(bytes);
			return FastJson.Deserialize<T>(str);
		}

		private byte[] SerializeBytes<T>(object obj)
		{
			MsgPack.Serialization.MessagePackSerializer<T> serializer = MsgPack.Serialization.MessagePackSerializer.Get<T>();
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			MsgPack.Serialization.MessagePackSerializerExtensions.Pack(serializer, stream, obj);
			return stream.ToArray();
		}

		private T DeserializeBytes<T>(byte[] bytes)
		{
			MsgPack.Serialization.MessagePackSerializer<T> serializer = MsgPack.Serialization.MessagePackSerializer.Get<T>();
			System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
			var returnObj = serializer.Unpack(stream);
			return returnObj;
		}
	}
}
