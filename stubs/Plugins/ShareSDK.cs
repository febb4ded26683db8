// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d): a share request is logged and given a request id.
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
		QZone,
		QQ,
		WeChat,
		WeChatMoments
	}

	public enum ContentType
	{
		Image
	}

	public class ShareContent
	{
		internal string imageUrl;
		internal int shareType;

		public void SetImageUrl(string url)
		{
			imageUrl = url;
		}

		public void SetShareType(int type)
		{
			shareType = type;
		}
	}

	public class ShareSDK : MonoBehaviour
	{
		static ShareSDK instance;
		int lastRequestId;

		/// <summary>The scene's ShareSDK object; one is made (and kept across scenes) when the scene has none.</summary>
		public static ShareSDK Instance
		{
			get
			{
				if (instance == null)
				{
					var holder = new GameObject("ShareSDK");
					DontDestroyOnLoad(holder);
					instance = holder.AddComponent<ShareSDK>();
				}
				return instance;
			}
		}

		void Awake()
		{
			instance = this;
		}

		/// <summary>Returns the request id that the share's result would carry.</summary>
		public int ShareContent(PlatformType platform, cn.sharesdk.unity3d.ShareContent content)
		{
			lastRequestId++;
			Debug.Log("ShareSDK: request " + lastRequestId + ": share " + (ContentType)content.shareType + " " + content.imageUrl + " to " + platform);
			return lastRequestId;
		}
	}
}
