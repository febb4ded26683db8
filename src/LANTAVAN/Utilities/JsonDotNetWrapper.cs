#if !NO_UNITY
using UnityEngine;
#endif

namespace LANTAVAN.Utilities
{
	public class JsonDotNetWrapper : ISerialize
	{
		public JsonDotNetWrapper()
		{
		}
		
		public string SerializeToString (object obj)
		{
			string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
			return serialized;
		}
	
		public byte[] SerializeToBytes (object obj)
		{
			string serialized = SerializeToString(obj);
			return StringToBytes(serialized);
		}
		
		public T Deserialize<T>(string str)
		{
			T returnValue = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(str);
			return returnValue;
		}
		
		public T Deserialize<T>(byte[] bytes)
		{
			var returnValue = default(T);
			var str = BytesToString(bytes);
			returnValue = Deserialize<T>(str);
			return returnValue;
		}
		
		private byte[] StringToBytes(string str)
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes(str);
			return bytes;
		}
		
		private string BytesToString(byte[] bytes)
		{
			var str = System.Text.Encoding.UTF8.GetString(bytes);
			return str;
		}
	}
}
