// Stand-in for UnityEngine.Object (Unity engine): the base of everything the engine owns. A destroyed object
// compares equal to null and is false as a bool, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nNextInstanceID;

		private int m_nInstanceID = ++s_nNextInstanceID;
		private string m_strName = string.Empty;
		internal bool m_bDestroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_strName;
		}

		internal virtual void SetName(string value)
		{
			m_strName = value ?? string.Empty;
		}

		internal void NewInstanceID()
		{
			m_nInstanceID = ++s_nNextInstanceID;
		}

		public int GetInstanceID()
		{
			return m_nInstanceID;
		}

		public static void Destroy(Object obj)
		{
			EngineRuntime.DestroyLater(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineRuntime.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineRuntime.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.m_bDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Cloner.Clone(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : (clone is Component ? ((Component)clone).transform : null);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineRuntime.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				// Only components are searched, so FindObjectOfType<GameObject>() always gives
				// null here, unlike Unity.
				foreach (Component c in go.m_lstComponents)
				{
					T t = c as T;
					if (t != null && !c.m_bDestroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
						return t;
				}
			}
			return null;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_bDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = IsNull(a);
			bool bBNull = IsNull(b);
			if (bANull || bBNull)
				return bANull && bBNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_nInstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
