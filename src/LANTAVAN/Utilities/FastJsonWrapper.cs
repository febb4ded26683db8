#if !NO_UNITY
using UnityEngine;
#endif

namespace LANTAVAN.Utilities
{
	public class FastJsonWrapper : ISerialize
	{
		public FastJsonWrapper()
		{
		}

		public string SerializeToString (object obj)
		{
			string serialized = FastJson.Serialize(obj);
			return serialized;
		}
	
		public byte[] SerializeToBytes (object obj)
		{
			string serialized = SerializeToString(obj);
			return StringToBytes(serialized);
		}
		
		public T Deserialize<T>(string str)
		{
			T returnValue = FastJson.Deserialize<T>(str);
			return returnValue;
		}
		
		public T Deserialize<T>(byte[] bytes)
		{
			var returnValue = default(T);
			var str = BytesToString(bytes);
			returnValue = Deserialize<T>(str);
			return returnValue;
		}
		
		private byte[] StringToBytes(string input)
	    {
	        var bytes = System.Text.Encoding.UTF8.GetBytes(input);
	        return bytes;
	    }
	    
	    private string BytesToString(byte[] bytes)
	    {
	    	var str = System.Text.Encoding.UTF8.GetString(bytes);
	    	return str;
	    }
	}
}
