// Stand-in for UnityEngine.GameObject (Unity engine): a named node with a Transform, an active flag, a layer,
// a tag and a list of components. Objects made by `new` belong to the scene; prefab-like assets (placeholders from
// Resources / AssetBundle) stay outside it until instantiated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_lstComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bDontDestroyOnLoad;
		internal bool m_bIsAsset;
		// Blank stand-in for missing art: Find/GetComponent under it make what the prefab would hold.
		internal bool m_bPlaceholder;
		// Switched on in the scene (SetActive, a parent, Instantiate): a script a placeholder makes later, the prefab's,
		// would have woken then.
		internal bool m_bWasActive;
		private Transform m_transform;
		private string m_strTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool bAsset)
		{
			SetName(name);
			m_bIsAsset = bAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_lstComponents.Add(m_transform);
			if (!bAsset)
				EngineRuntime.RegisterGameObject(this);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag
		{
			get { return m_strTag; }
			set { m_strTag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_strTag == tag;
		}

		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_bActiveSelf)
						return false;
				}
				return true;
			}
		}

		internal bool IsUnderPlaceholder
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (t.m_gameObject.m_bPlaceholder)
						return true;
				}
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
				return;
			EngineRuntime.ChangeActive(this, () => m_bActiveSelf = value);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return m_transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_lstComponents.Add(c);
			EngineRuntime.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_lstComponents)
			{
				if (c is T && !c.m_bDestroyed)
					return (T)(object)c;
			}
			if (IsUnderPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
			{
				Component c = AddComponent(typeof(T));
				if (m_bWasActive)
					EngineRuntime.Awaken(c);
				return (T)(object)c;
			}
			return default(T);
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_lstComponents)
			{
				if (type.IsInstanceOfType(c) && !c.m_bDestroyed)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.m_gameObject.m_lstComponents)
				{
					if (c is T && !c.m_bDestroyed)
						return (T)(object)c;
				}
			}
			return default(T);
		}

		internal T GetComponentInChildren<T>()
		{
			List<T> lst = new List<T>();
			CollectInChildren(lst, false, true);
			// Under a placeholder the prefab would have had one: GetComponent makes it on this object.
			return lst.Count > 0 ? lst[0] : (IsUnderPlaceholder && activeInHierarchy ? GetComponent<T>() : default(T));
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> lst = new List<T>();
			CollectInChildren(lst, includeInactive, false);
			return lst.ToArray();
		}

		private bool CollectInChildren<T>(List<T> lst, bool bIncludeInactive, bool bFirstOnly)
		{
			if (!bIncludeInactive && !activeInHierarchy)
				return false;
			foreach (Component c in m_lstComponents)
			{
				if (c is T && !c.m_bDestroyed)
				{
					lst.Add((T)(object)c);
					if (bFirstOnly)
						return true;
				}
			}
			foreach (Transform child in m_transform.m_lstChildren.ToArray())
			{
				if (child.m_gameObject.CollectInChildren(lst, bIncludeInactive, bFirstOnly) && bFirstOnly)
					return true;
			}
			return false;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.Contains("/"))
			{
				string strPath = name.TrimStart('/');
				int nSlash = strPath.IndexOf('/');
				string strRoot = nSlash < 0 ? strPath : strPath.Substring(0, nSlash);
				foreach (GameObject go in EngineRuntime.SceneObjects())
				{
					if (go.transform.m_parent != null || go.name != strRoot)
						continue;
					Transform t = nSlash < 0 ? go.transform : go.transform.FindPath(strPath.Substring(nSlash + 1), false);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineRuntime.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineRuntime.SceneObjects())
			{
				if (go.m_strTag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		internal void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, true);
		}

		// The message reaches every script on this object that has the method; an object that is not active
		// gets nothing. With bRequireReceiver a message nobody takes is logged as an error.
		internal void SendMessage(string methodName, object value, bool bRequireReceiver)
		{
			if (!activeInHierarchy || m_bDestroyed)
				return;
			bool bReceived = false;
			foreach (Component c in m_lstComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_bDestroyed && EngineRuntime.CallMessage(mb, methodName, value))
					bReceived = true;
			}
			if (!bReceived && bRequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
