// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles; the settings keep what the game sets.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float playbackSpeed { get; set; } = 1f;

		public float startSize { get; set; } = 1f;

		public float startSpeed { get; set; } = 1f;

		public float startRotation { get; set; }
	}
}
