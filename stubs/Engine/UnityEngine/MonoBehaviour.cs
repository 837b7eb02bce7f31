// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of the game's scripts. The engine calls its
// messages (Awake, OnEnable, Start, Update, ...) by name; it runs coroutines and delayed calls.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;
		internal bool m_bOnEnableCalled;

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineRuntime.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = EngineRuntime.CallCoroutineMethod(this, methodName);
			return routine == null ? null : EngineRuntime.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			EngineRuntime.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineRuntime.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			EngineRuntime.AddInvoke(this, methodName, time, -1f);
		}

		public void CancelInvoke()
		{
			EngineRuntime.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineRuntime.CancelInvoke(this, methodName);
		}
	}

	// What StartCoroutine hands back; yielding it waits until that coroutine ends.
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_strMethod;
		internal object m_wait;
		internal int m_nYieldFrame;
		internal float m_fResumeTime;
		internal bool m_bDone;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class WaitForFixedUpdate
	{
	}
}
