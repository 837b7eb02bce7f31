// Stand-in for UnityEngine.AsyncOperation (Unity engine): a level loading in the background. Progress climbs
// over a few frames to 0.9; the level switches at the end of the frame after that once allowSceneActivation is set.
namespace UnityEngine
{
	public class AsyncOperation
	{
		internal readonly string m_strLevel;
		private float m_fProgress;
		private bool m_bDone;

		internal AsyncOperation(string strLevel)
		{
			m_strLevel = strLevel;
			allowSceneActivation = true;
		}

		public bool allowSceneActivation { get; set; }

		public float progress { get { return m_fProgress; } }

		internal bool isDone { get { return m_bDone; } }

		internal bool ReadyToActivate { get { return m_fProgress >= 0.9f && allowSceneActivation; } }

		internal void Advance()
		{
			if (m_fProgress < 0.9f)
				m_fProgress = System.Math.Min(0.9f, m_fProgress + 0.3f);
		}

		internal void Finish()
		{
			m_fProgress = 1f;
			m_bDone = true;
		}
	}
}
