// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): something attached to a
// GameObject; a Behaviour can be switched on and off.
namespace UnityEngine
{
	/// <summary>
	/// Component passes name, transform, lookups and tag checks to its GameObject; Behaviour's
	/// enabled setter tells EngineRuntime only when the value changes.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }

		internal override string GetName()
		{
			return m_gameObject != null ? m_gameObject.name : base.GetName();
		}

		internal override void SetName(string value)
		{
			if (m_gameObject != null)
				m_gameObject.name = value;
			else
				base.SetName(value);
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.tag == tag;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				EngineRuntime.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_bEnabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
