// Stand-in for NGUI's NGUITools (object helpers) and RealTime (the clock that ignores time scale).
// RegisterUIEffect / UnRegisterUIEffect are the game's modified NGUI: they enter a particle effect under the
// UIPanel it sits in (so it sorts with that panel's widgets), or take it out again. The internal helpers below
// serve the other NGUI stand-ins.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// A new empty object under parent, on parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Attach(go, parent);
		}
		return go;
	}

	// A copy of prefab under parent, at the parent's origin, on parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Attach(go, parent);
		}
		return go;
	}

	private static void Attach(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// Takes the object out of its parent at once (so the parent's children no longer list it) and destroys it
	// at the end of the frame.
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		UnityEngine.Object.Destroy(obj);
	}

	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null)
		{
			UnityEngine.Object.DestroyImmediate(obj);
		}
	}

	// The first T on the object or one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = FindOwn<T>(t.gameObject);
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	// The top object of the hierarchy the object is in.
	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t.gameObject;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	public static void RegisterUIEffect(GameObject go)
	{
		UIPanel panel = FindInParents<UIPanel>(go);
		if (panel != null && !panel.m_lstUIEffects.Contains(go))
		{
			panel.m_lstUIEffects.Add(go);
		}
	}

	public static void UnRegisterUIEffect(GameObject go)
	{
		UIPanel panel = FindInParents<UIPanel>(go);
		if (panel != null)
		{
			panel.m_lstUIEffects.Remove(go);
		}
	}

	// The object's own T, or null: unlike GetComponent it never adds one under a placeholder.
	internal static T FindOwn<T>(GameObject go) where T : Component
	{
		return (T)go.FindComponent(typeof(T));
	}

	// All of the object's own components of type T.
	internal static List<T> GetOwn<T>(GameObject go) where T : Component
	{
		List<T> lst = new List<T>();
		foreach (T comp in go.GetComponentsInChildren<T>(true))
		{
			if (comp.gameObject == go)
			{
				lst.Add(comp);
			}
		}
		return lst;
	}

	// The children a grid or table lays out, in order.
	internal static List<Transform> GetLayoutChildren(Transform parent, bool bHideInactive)
	{
		List<Transform> lst = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!bHideInactive || t.gameObject.activeSelf)
			{
				lst.Add(t);
			}
		}
		return lst;
	}

	internal static void StableSort(List<Transform> lst, Comparison<Transform> comparison)
	{
		Transform[] arr = lst.ToArray();
		lst.Clear();
		lst.AddRange(System.Linq.Enumerable.OrderBy(arr, t => t, Comparer<Transform>.Create(comparison)));
	}

	// The rectangle around the active widgets under root (root's own included), in relativeTo's space.
	internal static bool CalculateWidgetBounds(Transform root, Transform relativeTo, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		bool bAny = false;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in w.localCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0f);
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0f);
				bAny = true;
			}
		}
		return bAny;
	}

	// Eases from towards to as a spring of the given strength does over deltaTime seconds.
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
		{
			deltaTime = 1f;
		}
		int nSteps = Mathf.RoundToInt(deltaTime * 1000f);
		float fKeep = (float)Math.Pow(1.0 - Math.Min(1.0, 0.001 * strength), nSteps);
		return to + (from - to) * fKeep;
	}
}

public static class RealTime
{
	private static int s_nFrame = -1;
	private static float s_fLast;
	private static float s_fDelta;

	// Seconds since start-up, not scaled by Time.timeScale.
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	// This frame's seconds, not scaled by Time.timeScale. While time is stopped (scale 0) it is the real time
	// since it was last asked in an earlier frame.
	public static float deltaTime
	{
		get
		{
			if (Time.timeScale > 0f)
			{
				return Time.deltaTime / Time.timeScale;
			}
			if (s_nFrame != Time.frameCount)
			{
				float fNow = Time.realtimeSinceStartup;
				s_fDelta = s_nFrame < 0 || fNow < s_fLast ? 0f : fNow - s_fLast;
				s_fLast = fNow;
				s_nFrame = Time.frameCount;
			}
			return s_fDelta;
		}
	}
}
