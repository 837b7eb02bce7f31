// Stand-in for UnityEngine.AudioSource and AudioRolloffMode (Unity engine): no sound; a source plays its clip for
// the clip's length (a blank clip's is one second), or until stopped when looping.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool m_bPlaying;
		private float m_fStartTime;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!m_bPlaying || clip == null)
					return false;
				return loop || Time.time - m_fStartTime < clip.length;
			}
		}

		public void Play()
		{
			m_bPlaying = true;
			m_fStartTime = Time.time;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}
	}

	public enum AudioRolloffMode
	{
		Linear
	}
}
