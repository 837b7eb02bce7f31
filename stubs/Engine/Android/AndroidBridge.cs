// NOT Unity API: the stand-in's Java side for AndroidJavaClass / AndroidJavaObject. There is no Android activity
// and no vendor SDK behind it. Every call is logged in Calls. What the game's SDK wrapper waits for is answered
// the way a phone without the vendor SDK would: the SDK init completes, the SDK sign-in declines, a payment is not
// paid, there is no SDK exit dialog or user centre, an APK cannot be installed. Answers that come back through a
// callback (UnitySendMessage on the Java side) reach GameObject.Find(CallbackObjectName).SendMessage(method, param)
// in the next frame, with the parameters packed as the game unpacks them (two-digit count, then each value as a
// four-digit length and the text).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class AndroidBridge
	{
		private const int LOGIN_RESULT_FAIL = 2;
		private const int LOGIN_VERIFY_RESULT_FAIL = 2;
		private const int PAY_RESULT_FAIL = 2;

		// "Class.method(arg, ...)" for each call made, oldest first.
		public static readonly List<string> Calls = new List<string>();
		// The object the Java side sends its callbacks to.
		public static string CallbackObjectName = "CSDKInterface";
		// What the activity reports about itself: the general platform (no vendor SDK; the host's --platform sets
		// another) and no channel.
		public static int PlatformCode = 9999;
		public static string ChannelName = string.Empty;
		public static string SubChannelName = string.Empty;

		private static readonly List<KeyValuePair<string, string>> s_lstCallbacks = new List<KeyValuePair<string, string>>();
		private static Action s_poll;

		internal static void Construct(string strClass, object[] args)
		{
			Record(strClass, "<init>", args);
		}

		internal static object GetStatic(string strClass, string strField, Type type)
		{
			Record(strClass, strField, null);
			if (strClass == "com.unity3d.player.UnityPlayer" && strField == "currentActivity" && type == typeof(AndroidJavaObject))
				return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return null;
		}

		internal static object Call(string strClass, string strMethod, object[] args, Type returnType)
		{
			Record(strClass, strMethod, args);
			switch (strMethod)
			{
				case "SDKInit":
					SendLater("InitSDKComplete", string.Empty);
					return null;
				case "SDKLogin":
				case "SDKLoginByType":
					SendLater("LoginResult", Pack(LOGIN_RESULT_FAIL.ToString(), "no SDK sign-in on this device"));
					return null;
				case "SDKLoginVerify":
					SendLater("LoginVerifyResult", Pack(LOGIN_VERIFY_RESULT_FAIL.ToString()));
					return null;
				case "SDKPay":
					SendLater("PayResult", Pack(PAY_RESULT_FAIL.ToString()));
					return null;
				case "SDKLogout":
					// Nothing is signed in on the Java side, so the logout is complete at once.
					return true;
				case "GetPlatform":
					return PlatformCode;
				case "GetChannelName":
					return ChannelName;
				case "GetSubChannelName":
					return SubChannelName;
				case "GetDeviceName":
					return Environment.MachineName;
				case "GetDeviceID":
					return DeviceID();
				case "installAPK":
					return -1;
			}
			// IsExistSDKExitDailog, IsShowSDKUserCenter, IsShowSDKQuitLogin, IsSDKWaitPayVerify and the rest: no such
			// SDK feature, no result.
			return returnType == typeof(bool) ? (object)false : null;
		}

		// An id kept for this device in the persistent folder, made the first time it is asked for.
		private static string DeviceID()
		{
			string strPath = Path.Combine(Application.persistentDataPath, "device_id");
			if (File.Exists(strPath))
				return File.ReadAllText(strPath).Trim();
			string strID = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(strPath, strID);
			return strID;
		}

		private static string Pack(params string[] arrValues)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(arrValues.Length.ToString("00"));
			foreach (string str in arrValues)
				sb.Append(str.Length.ToString("0000")).Append(str);
			return sb.ToString();
		}

		private static void SendLater(string strMethod, string strParam)
		{
			s_lstCallbacks.Add(new KeyValuePair<string, string>(strMethod, strParam));
			if (s_poll == null)
			{
				s_poll = Deliver;
				EngineRuntime.AddPoller(s_poll);
			}
		}

		private static void Deliver()
		{
			EngineRuntime.RemovePoller(s_poll);
			s_poll = null;
			KeyValuePair<string, string>[] arr = s_lstCallbacks.ToArray();
			s_lstCallbacks.Clear();
			foreach (KeyValuePair<string, string> kv in arr)
			{
				GameObject go = GameObject.Find(CallbackObjectName);
				if (go == null)
				{
					Debug.LogError("Android callback " + kv.Key + ": no object named " + CallbackObjectName);
					continue;
				}
				go.SendMessage(kv.Key, kv.Value);
			}
		}

		internal static void Reset()
		{
			Calls.Clear();
			s_lstCallbacks.Clear();
			s_poll = null;
		}

		private static void Record(string strClass, string strMember, object[] args)
		{
			string str = strClass + "." + strMember + "(" + (args == null ? string.Empty : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ")";
			Calls.Add(str);
			EngineRuntime.Log("Android: " + str);
		}
	}
}
