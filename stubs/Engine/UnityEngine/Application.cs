// Stand-in for UnityEngine.Application (Unity engine): folders from the runtime's settings, level loading through
// the host's scene builder, quitting.
namespace UnityEngine
{
	public static class Application
	{
		private static string s_strDataPath = ".";
		private static string s_strPersistentDataPath = ".";
		internal static string s_strLoadedLevelName = string.Empty;

		internal static void Reset(string dataPath, string persistentPath)
		{
			s_strDataPath = dataPath;
			s_strPersistentDataPath = persistentPath;
			s_strLoadedLevelName = string.Empty;
			targetFrameRate = -1;
		}

		public static string dataPath { get { return s_strDataPath; } }

		public static string persistentDataPath { get { return s_strPersistentDataPath; } }

		public static bool isPlaying { get { return true; } }

		// The stand-in plays the part of the Android player (the game's SDK bridge runs through AndroidJavaObject).
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static int targetFrameRate { get; set; }

		public static string loadedLevelName { get { return s_strLoadedLevelName; } }

		// The level is switched at the end of the current frame.
		public static void LoadLevel(string name)
		{
			EngineRuntime.RequestLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation(levelName);
			EngineRuntime.RequestLevelAsync(op);
			return op;
		}

		// No browser here: the address is logged.
		public static void OpenURL(string url)
		{
			EngineRuntime.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineRuntime.Quit();
		}
	}

	public enum RuntimePlatform
	{
		Android
	}
}
