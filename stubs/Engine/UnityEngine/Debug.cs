// Stand-in for UnityEngine.Debug (Unity engine): log lines go to EngineRuntime.LogHandler.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			EngineRuntime.Log(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			EngineRuntime.Log("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			EngineRuntime.Log("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}
}
