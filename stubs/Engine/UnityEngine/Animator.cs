// Stand-in for UnityEngine.Animator (Unity engine): no animation data; it keeps the state it was told to play and
// how far into it it is.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string m_strState = string.Empty;
		private float m_fStateTime;

		public float speed { get; set; } = 1f;

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			m_strState = stateName;
			m_fStateTime = normalizedTime;
		}

		public void Update(float deltaTime)
		{
			m_fStateTime += deltaTime * speed;
		}
	}
}
