// Stand-in for UnityEngine.Time (Unity engine): the clock, advanced by EngineRuntime.Step.
namespace UnityEngine
{
	/// <summary>
	/// Only Advance moves this clock; realtimeSinceStartup sums the stepped dt, unlike Unity, which
	/// reads the wall clock.
	/// </summary>
	public static class Time
	{
		private static float s_fTime;
		private static float s_fDeltaTime;
		private static float s_fRealtime;
		private static int s_nFrameCount;
		private static float s_fTimeScale = 1f;

		public static float time { get { return s_fTime; } }

		public static float deltaTime { get { return s_fDeltaTime; } }

		public static int frameCount { get { return s_nFrameCount; } }

		public static float realtimeSinceStartup { get { return s_fRealtime; } }

		public static float timeScale
		{
			get { return s_fTimeScale; }
			set { s_fTimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_fTime = 0f;
			s_fDeltaTime = 0f;
			s_fRealtime = 0f;
			s_nFrameCount = 0;
			s_fTimeScale = 1f;
		}

		internal static void Advance(float dt)
		{
			s_nFrameCount++;
			s_fRealtime += dt;
			s_fDeltaTime = dt * s_fTimeScale;
			s_fTime += s_fDeltaTime;
		}
	}
}
