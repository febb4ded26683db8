/*
 * Builds analytics records for registration, device activity, login and logout, and sends each one
 * to the server through ApiAssistant.SaveServerObject without waiting for the outcome.
 * SaveGLogCharacterLogin stores the login time and sets a flag. SaveGLogCharacterLogout runs only
 * after a login, clears the flag, and reports the elapsed seconds together with wallet totals and
 * restaurant level. Reading the IP property makes fresh HTTP requests each time, so each Save call
 * can block on up to two of them.
 */
using BraleTix.Net;
using LANTAVAN.Server.Core.ServerData;
using UnityEngine;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Text;

namespace LANTAVAN.Server
{
	/// <summary>
	/// 记录serverlog
	/// </summary>
	public static class UserLogAssistant
	{
		#region 字段
		private static DateTime _loginTime;
		private static bool _isLogin = false;

		private static GLogReg _gLogReg;
		private static GLogActive _gLogActive;
		private static GLogCharacterLogin _gLogCharacterLogin;
		private static GLogCharacterLogout _gLogCharacterLogout;
		#endregion
		private static readonly string _NO_CONNET = "no connet";

		public static void SaveGLogReg(string mid)
		{
			_gLogReg = new GLogReg();
			_gLogReg.EventTime = NetManager.Instance.ServerTimeNow;
			_gLogReg.Mid = mid;
			_gLogReg.Ip = IP;
			_gLogReg.GameId = 791000346;
			_gLogReg.ChannelId = FenreNixSocialNetwork.ApplicationChannel;
			_gLogReg.SubChannelId = string.Empty;
			// int.Parse throws on a non-numeric area id, and the exception leaves this method
			// before anything is sent.
			_gLogReg.AreaId = int.Parse(FenreNixSocialNetwork.GetAreaID());
			_gLogReg.GroupId = 0;
			_gLogReg.DeviceId = SystemInfo.deviceUniqueIdentifier;
			_gLogReg.LoginAccount = mid;
			_gLogReg.Platform = Constants.PhoneOS;
			// GameVersion is "v" plus the compact version; ResourceVersion appends a dash and the
			// resource version, in the form v<compact>-<resource>.
			_gLogReg.GameVersion = "v"+ LANTAVAN.Utilities.BuildVersion.Version.compact;
			_gLogReg.ResourceVersion = "v"+ LANTAVAN.Utilities.BuildVersion.Version.compact + "-"+ LANTAVAN.Utilities.BuildVersion.Version.resource;
			_gLogReg.CharacterId = string.Empty;
			SaveUserLog(_gLogReg);
		}

		public static void SaveGLogActive(string mid)
		{
			_gLogActive = new GLogActive();
			_gLogActive.EventTime = NetManager.Instance.ServerTimeNow;
			_gLogActive.Mid = mid;
			_gLogActive.Ip = IP;
			_gLogActive.OSVersion = SystemInfo.operatingSystem;
			_gLogActive.DeviceModel =  SystemInfo.deviceModel;
			_gLogActive.Merchant = string.Empty;
			_gLogActive.NetType = NetType;
			_gLogActive.ResolutionHeight = Screen.currentResolution.height;
			_gLogActive.ResolutionWidth = Screen.currentResolution.width;
			_gLogActive.Bitsperpel = string.Empty;
			_gLogActive.CpuType = SystemInfo.processorType;
			_gLogActive.CpuFrequency = SystemInfo.processorFrequency.ToString();
			_gLogActive.CpuKernelNum = SystemInfo.processorCount.ToString();
			_gLogActive.MemoryCapacity = SystemInfo.systemMemorySize.ToString();
			SaveUserLog(_gLogActive);
		}

		public static void SaveGLogCharacterLogin(string mid)
		{
			_gLogCharacterLogin = new GLogCharacterLogin();
			_gLogCharacterLogin.EventTime = NetManager.Instance.ServerTimeNow;
			// The login time and flag are set before the record is sent, so a later logout pairs
			// with this login even if the send fails.
			_loginTime = NetManager.Instance.ServerTimeNow;
			_isLogin = true;

			_gLogCharacterLogin.Mid = mid;
			_gLogCharacterLogin.Ip = IP;
			_gLogCharacterLogin.RestaurantLevel = PatronQueue.Level;
			SaveUserLog(_gLogCharacterLogin);
		}

		public static void SaveGLogCharacterLogout(string mid)
		{
			// A logout with no prior login, or a second logout, is ignored; clearing the flag
			// first means repeated calls report only once.
			if (!_isLogin)
				return;
			_isLogin = false;
			_gLogCharacterLogout = new GLogCharacterLogout();
			_gLogCharacterLogout.EventTime = NetManager.Instance.ServerTimeNow;
			_gLogCharacterLogout.Mid = mid;
			_gLogCharacterLogout.Ip = IP;

			double  b = 0;
			// If the server clock has not moved past the login time, online time stays 0.
			// Math.Round rounds halves to even, so 330.6 s gives 331 and 330.5 s gives 330.
			if (NetManager.Instance.ServerTimeNow >_loginTime)
			{
				 TimeSpan timeSpan = NetManager.Instance.ServerTimeNow - _loginTime;
				b = timeSpan.TotalSeconds;
			}
			_gLogCharacterLogout.OnlineTime = Math.Round(b);
			_gLogCharacterLogout.Coin = WalletAssistant.StdCurrency;
			_gLogCharacterLogout.Diamond = WalletAssistant.PremCurrency;
			_gLogCharacterLogout.RestaurantLevel = PatronQueue.Level;
			SaveUserLog(_gLogCharacterLogout);
		}
		private static void SaveUserLog(UserBaseLog userLog)
		{
			if (userLog == null)
				return;
			// Failures are only logged as warnings and are never retried.
			ApiAssistant.SaveServerObject(userLog,(ServerResult saveResult) =>
				                              {
					if (!saveResult.isSuccessful)
						Debug.LogWarning("UserLogAssistant : SaveUserLog() - Failed to save message object : "+saveResult.error);
				}
			);
		}

		private static string IP
		{
			get
			{
				// Returns the text between the first '[' and the next ']' of the redirected page.
				// If no redirect is found, the result stays empty; if the page has no '[', the
				// index error is caught and the local network address is used instead.
				string localIp = string.Empty;
				try
				{
					using (WebClient webClient=new WebClient())
					{
					webClient.Encoding=Encoding.Default;
					string ipAndPlace = webClient.UploadString("http://iframe.ip138.com/ipcity.asp",string.Empty);
					Match place = Regex.Match(ipAndPlace, "location.href=\"(.*)\"");
					if (place.Success&&place.Groups.Count>1)
					{
						ipAndPlace = webClient.UploadString(place.Groups[1].Value,string.Empty);
						string[] split= ipAndPlace.Split('[');
						ipAndPlace = split[1];
						split= ipAndPlace.Split(']');
						ipAndPlace = split[0];
						localIp =  ipAndPlace ;
					}
					}
				}
				catch
				{
					localIp= Network.player.ipAddress ;
				}
				return localIp;
			}
		}
		public static string NetType
		{
			get
			{
				string netType = string.Empty;
				// Any reachability value not listed here leaves an empty string.
				if (Application.internetReachability == NetworkReachability.NotReachable)
					netType=string.Format("Not Reachable");
				else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
					netType=string.Format("2G/3G/4G");
				else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
					netType=string.Format("WIFI");
				return netType;
			}
		}
	}
}
