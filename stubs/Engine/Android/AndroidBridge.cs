// NOT Unity API: the stand-in's Java side for AndroidJavaClass / AndroidJavaObject. Calls are logged in Calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidBridge
	{
		// "Class.method(arg, ...)" for each call made, oldest first.
		public static readonly List<string> Calls = new List<string>();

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
			return null;
		}

		private static void Record(string strClass, string strMember, object[] args)
		{
			string str = strClass + "." + strMember + "(" + (args == null ? string.Empty : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ")";
			Calls.Add(str);
			EngineRuntime.Log("Android: " + str);
		}
	}
}
