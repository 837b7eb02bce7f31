// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject (Unity engine's Android Java bridge). There is no
// Java side: every call is logged and answered by AndroidBridge.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_strClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_strClassName = className;
			AndroidBridge.Construct(className, args);
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidBridge.Call(m_strClassName, methodName, args, typeof(void));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object result = AndroidBridge.Call(m_strClassName, methodName, args, typeof(T));
			return result is T ? (T)result : default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			object result = AndroidBridge.GetStatic(m_strClassName, fieldName, typeof(T));
			return result is T ? (T)result : default(T);
		}
	}
}
