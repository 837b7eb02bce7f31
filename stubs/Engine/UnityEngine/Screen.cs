// Stand-in for UnityEngine.Screen (Unity engine): the screen size from the runtime's settings.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return EngineRuntime.ScreenWidth; } }

		public static int height { get { return EngineRuntime.ScreenHeight; } }

		public static int sleepTimeout { get; set; }
	}
}
